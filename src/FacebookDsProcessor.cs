using CloudAnalyzer.Models;
using EvraTro.SDK.Enums;

namespace EvraTro.DataSource.FacebookDS
{
    /// <summary>
    /// The Facebook data source as the host starts it: the signed-in user's friends, each with its
    /// picture, as contacts.
    /// </summary>
    public class FacebookDsProcessor : FacebookBaseDsProcessor
    {
        protected override string Name => "Facebook";

        protected override void StartInternal()
        {
            this.LoadUserFriends();
            this.HandleFriends();
        }

        protected override void AddCaElement(ICloudAnalyzerModel caModel, CategoryType type)
        {
            if (this.IsCanceled())
            {
                return;
            }

            this._serverProcessor.OnAddCaModel(caModel, type);
            this.UpdateProgress(this.ExtractionStatus, false, 1);
        }
    }
}
