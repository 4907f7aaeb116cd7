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

        internal static string About_T => ResourceManager.GetString("About_T");
        internal static string Account => ResourceManager.GetString("Account");
        internal static string AlbumTitle => ResourceManager.GetString("AlbumTitle");
        internal static string Browser => ResourceManager.GetString("Browser");
        internal static string Created => ResourceManager.GetString("Created");
        internal static string DeviceType => ResourceManager.GetString("DeviceType");
        internal static string Education_T => ResourceManager.GetString("Education_T");
        internal static string Email_T => ResourceManager.GetString("Email_T");
        internal static string Error_FailedToConvertActiveSession => ResourceManager.GetString("Error_FailedToConvertActiveSession");
        internal static string Error_FailedToConvertActivity => ResourceManager.GetString("Error_FailedToConvertActivity");
        internal static string Error_FailedToConvertPhotoWithId_F0 => ResourceManager.GetString("Error_FailedToConvertPhotoWithId_F0");
        internal static string Error_FailedToCreateMessageWithId_F0 => ResourceManager.GetString("Error_FailedToCreateMessageWithId_F0");
        internal static string Error_FailedToCreateUserProfile => ResourceManager.GetString("Error_FailedToCreateUserProfile");
        internal static string Error_FailedToLoadUserFriends => ResourceManager.GetString("Error_FailedToLoadUserFriends");
        internal static string Error_FailedToProcessFriend_F0 => ResourceManager.GetString("Error_FailedToProcessFriend_F0");
        internal static string Family_T => ResourceManager.GetString("Family_T");
        internal static string Gender_T => ResourceManager.GetString("Gender_T");
        internal static string GroupNameLabel => ResourceManager.GetString("GroupNameLabel");
        internal static string Hometown_T => ResourceManager.GetString("Hometown_T");
        internal static string InterestedIn_T => ResourceManager.GetString("InterestedIn_T");
        internal static string IpAddress => ResourceManager.GetString("IpAddress");
        internal static string Languages_T => ResourceManager.GetString("Languages_T");
        internal static string Location_T => ResourceManager.GetString("Location_T");
        internal static string RelationshipStatus_T => ResourceManager.GetString("RelationshipStatus_T");
        internal static string Religion_T => ResourceManager.GetString("Religion_T");
        internal static string Updated => ResourceManager.GetString("Updated");
        internal static string UploadedImageId => ResourceManager.GetString("UploadedImageId");
        internal static string UploadedVideoId => ResourceManager.GetString("UploadedVideoId");
        internal static string UserGroups_T => ResourceManager.GetString("UserGroups_T");
        internal static string UserLikedPages_T => ResourceManager.GetString("UserLikedPages_T");
        internal static string Work_T => ResourceManager.GetString("Work_T");
    }
}
