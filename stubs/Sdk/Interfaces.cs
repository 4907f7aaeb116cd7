// Stand-in for the host SDK's interfaces (EvraTro.SDK.Interfaces): what the host and a data source
// call on each other.
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using CloudAnalyzer.Models;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;
using Zalvetor.Logger;

namespace EvraTro.SDK.Interfaces
{
    /// <summary>A data source plug-in, as the host loads and starts it.</summary>
    public interface ISdkDsProcessor
    {
        void Start(ISdkAuthenticatorProcessor authenticator, ISdkServerProcessor serverProcessor, ILogger logger,
            string dataSourceId, Filter filter, AuthResultDto authResult, string personId);

        void Stop(bool isUserCreated);
    }

    /// <summary>The host's side: it receives what a data source extracts.</summary>
    public interface ISdkServerProcessor
    {
        string OnGetID();

        void OnAddEntities(IEnumerable<IElement> elements, bool isFinal);

        /// <summary>Stores the stream as a file and tells where it was saved.</summary>
        AddFileResult OnAddFiles(string uri, string extension, FileTypes fileType, Stream stream, string fileName, string parentId);

        void OnAddCaModel(ICloudAnalyzerModel model, CategoryType category);

        void OnUpdateProgress(ExtractionStatusType status, bool isTotal, int count);

        void OnError(SdkException exception);

        void OnFinishExtraction();
    }

    /// <summary>The signed-in account, and every request sent on its behalf.</summary>
    public interface ISdkAuthenticatorProcessor
    {
        /// <summary>Null while nobody is signed in.</summary>
        MemberDto User { get; }

        Task<ResponseDto> SendRequest(string url, List<RequestParameter> parameters, ILogger logger, MethodType method = MethodType.Get);
    }

    public interface IElement
    {
        string Id { get; set; }

        string AccountName { get; set; }
    }
}
