/*
 * Data for showroom learning videos: a video's name, path and Azure storage container and media
 * URL, plus the list of languages offered.
 */
using Zalbevan.CDMS.BusinessModel.Master;

namespace Zalbevan.CDMS.BusinessModel.ShowRoom
{
    #region LearningVideoDetails
    public class LearningVideos
    {
        public string name { get; set; }
        public string path { get; set; }
        public string azure_container { get; set; }
        public string azure_blob_media_url { get; set; }
    }
    /// <summary>
    /// A language option, pairing a numeric id with its display name.
    /// </summary>
    public class LearningVideosLanguages
    {
        public int langID { get; set; }
        public string name { get; set; }
    }
    #endregion
}
