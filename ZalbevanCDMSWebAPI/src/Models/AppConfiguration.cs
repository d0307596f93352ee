/*
 * A second settings holder and loader, in the Models namespace: LoadAppConfiguration fetches
 * configuration for user id 1 and module "DMS" synchronously and stores it in
 * Models.AppConfiguration. That class is separate from the AppConfiguration in
 * Zalbevan.CDMS.WebAPI, so each loader fills only its own set of fields.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.Repository.Implementations.MstConfiguration;
using System.Configuration;
using System.Web;

namespace Zalbevan.CDMS.WebAPI.Models
{
    public class AppConfiguration
    {
        public static string CompanyName;
        public static string LogoSrc;
        public static string AppName;
        public static string BackgroundImgSrc;
        public static string FavIconSrc;
        public static string LoginFrontImage;
        public static string ProductType;
        public static string Module;
        public static string UniqueIdentifier;


    }

    public class ConfigurationLoader
    {
        public static void LoadAppConfiguration()
        {
            ConfigurationRepository configurationRepository = new ConfigurationRepository();
            var configData = configurationRepository.GetConfigurationByUserIdAsync(1, "DMS");
            //convert this service method as synchronous
            configData.Wait();
            ConfigurationViewModel configViewModel = configData.Result;
            if (!object.ReferenceEquals(configViewModel, null))
            {
                // If BaseUrl is missing, AppSettings yields null and each image field holds just
                // the relative path from the view model.
                string baseUrl = ConfigurationManager.AppSettings["BaseUrl"];
                AppConfiguration.CompanyName = configViewModel.CompanyName;
                AppConfiguration.LogoSrc = baseUrl + configViewModel.LogoSrc;
                AppConfiguration.AppName = configViewModel.AppName;
                AppConfiguration.BackgroundImgSrc = baseUrl + configViewModel.BackgroundImgSrc;
                AppConfiguration.FavIconSrc = baseUrl + configViewModel.FavIconSrc;
                AppConfiguration.LoginFrontImage = baseUrl + configViewModel.LoginFrontImage;
                AppConfiguration.ProductType = configViewModel.ProductType;
                AppConfiguration.Module = "DMS";
                AppConfiguration.UniqueIdentifier = configViewModel.UniqueIdentifier;

            }


        }
    }

}
