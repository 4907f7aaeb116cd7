namespace EvraTro.DataSource.FacebookDS.Enums
{
    public enum PostType
    {
        Undefined,
        Video
    }

    public enum PrivacyEnum
    {
        Undefined
    }

    public enum ExtensibleAttachmentType
    {
        None,
        MessageLocation
    }
}
