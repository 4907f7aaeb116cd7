using System.Globalization;
using System.Resources;

namespace EvraTro.DataSource.FacebookDS.Properties
{
    /// <summary>
    /// The strongly typed strings of Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("EvraTro.DataSource.FacebookDS.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static string About_T => ResourceManager.GetString("About_T", Culture);
        internal static string Account => ResourceManager.GetString("Account", Culture);
        internal static string AlbumTitle => ResourceManager.GetString("AlbumTitle", Culture);
        internal static string Browser => ResourceManager.GetString("Browser", Culture);
        internal static string Created => ResourceManager.GetString("Created", Culture);
        internal static string DeviceType => ResourceManager.GetString("DeviceType", Culture);
        internal static string Education_T => ResourceManager.GetString("Education_T", Culture);
        internal static string Email_T => ResourceManager.GetString("Email_T", Culture);
        internal static string Error_FailedToConvertActiveSession => ResourceManager.GetString("Error_FailedToConvertActiveSession", Culture);
        internal static string Error_FailedToConvertActivity => ResourceManager.GetString("Error_FailedToConvertActivity", Culture);
        internal static string Error_FailedToConvertPhotoWithId_F0 => ResourceManager.GetString("Error_FailedToConvertPhotoWithId_F0", Culture);
        internal static string Error_FailedToCreateMessageWithId_F0 => ResourceManager.GetString("Error_FailedToCreateMessageWithId_F0", Culture);
        internal static string Error_FailedToCreateUserProfile => ResourceManager.GetString("Error_FailedToCreateUserProfile", Culture);
        internal static string Error_FailedToLoadUserFriends => ResourceManager.GetString("Error_FailedToLoadUserFriends", Culture);
        internal static string Error_FailedToProcessFriend_F0 => ResourceManager.GetString("Error_FailedToProcessFriend_F0", Culture);
        internal static string Family_T => ResourceManager.GetString("Family_T", Culture);
        internal static string Gender_T => ResourceManager.GetString("Gender_T", Culture);
        internal static string GroupNameLabel => ResourceManager.GetString("GroupNameLabel", Culture);
        internal static string Hometown_T => ResourceManager.GetString("Hometown_T", Culture);
        internal static string InterestedIn_T => ResourceManager.GetString("InterestedIn_T", Culture);
        internal static string IpAddress => ResourceManager.GetString("IpAddress", Culture);
        internal static string Languages_T => ResourceManager.GetString("Languages_T", Culture);
        internal static string Location_T => ResourceManager.GetString("Location_T", Culture);
        internal static string RelationshipStatus_T => ResourceManager.GetString("RelationshipStatus_T", Culture);
        internal static string Religion_T => ResourceManager.GetString("Religion_T", Culture);
        internal static string Updated => ResourceManager.GetString("Updated", Culture);
        internal static string UploadedImageId => ResourceManager.GetString("UploadedImageId", Culture);
        internal static string UploadedVideoId => ResourceManager.GetString("UploadedVideoId", Culture);
        internal static string UserGroups_T => ResourceManager.GetString("UserGroups_T", Culture);
        internal static string UserLikedPages_T => ResourceManager.GetString("UserLikedPages_T", Culture);
        internal static string Work_T => ResourceManager.GetString("Work_T", Culture);
    }
}
