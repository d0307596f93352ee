/*
 * Reads dealer and application settings through ConfigurationRepository and copies them into the
 * static fields of DealerLogoConfiguration and this namespace's AppConfiguration, where any code
 * in the process can read them. Image paths are joined to the BaseUrl app setting by plain
 * concatenation. Each call overwrites the earlier values unless the repository returns nothing.
 */
using Zalbevan.CDMS.BusinessModel;
using Zalbevan.CDMS.Repository.Implementations.MstConfiguration;
using System.Configuration;

namespace Zalbevan.CDMS.WebAPI
{
    public class ConfigurationLoader
    {
        public static void LoadDealerLogo(int dealerId)
        {
            ConfigurationRepository configurationRepository = new ConfigurationRepository();
            string dealerlogo = configurationRepository.GetDealerLogoFileNameById(dealerId);
            // A null or empty file name leaves DealerLogoSrc at its earlier value; for file a.png
            // the result is BaseUrl + "/Content/DealerLogo/a.png".
            if (!string.IsNullOrEmpty(dealerlogo))
            {
                 // The host and port are taken from the BaseUrl setting.
                 DealerLogoConfiguration.DealerLogoSrc = ConfigurationManager.AppSettings["BaseUrl"] + "/Content/DealerLogo/" + dealerlogo;
            }


        }

        public static void LoadAppConfiguration()
        {
            ConfigurationRepository configurationRepository = new ConfigurationRepository();
            var configData = configurationRepository.GetConfigurationByUserIdAsync(1, "DMS");
            //convert this service method as synchronous
            configData.Wait();
            ConfigurationViewModel configViewModel = configData.Result;
            if (!object.ReferenceEquals(configViewModel, null))
            {
                string baseUrl = ConfigurationManager.AppSettings["BaseUrl"];
                AppConfiguration.CompanyName = configViewModel.CompanyName;
                // No separator is added: BaseUrl "B" with LogoSrc "/img/l.png" gives
                // "B/img/l.png".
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
