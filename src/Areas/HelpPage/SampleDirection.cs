namespace Melvanex.API.Areas.HelpPage
{
    /// <summary>
    /// Indicates whether the sample is used for request or response
    /// </summary>
    public enum SampleDirection
    {
        /// <summary>
        /// Request is explicitly zero, so it is the default value of the enum.
        /// </summary>
        Request = 0,
        Response,
    }
}
