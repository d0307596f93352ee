namespace Zalbevan.CDMS.BusinessModel.Sync
{
    /// <summary>
    /// Master list row sent to the app in the sync response.
    /// </summary>
    public class M_PF_Model_Fab
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string Language { get; set; }
        public string azure_container { get; set; }
        public string azure_blob_media_url { get; set; }
        public string FabUrl { get; set; }
    }
}
