/*
 * Builds the Unity container that Web API uses to create controllers' dependencies. Each business
 * area gets a repository interface mapped to its concrete repository, and a service interface
 * mapped to a service whose constructor is chosen by InjectionConstructor and fed the resolved
 * repository. The container then becomes GlobalConfiguration's dependency resolver.
 * RegisterComponents is called from WebApiConfig.Register at startup; calling it again would build
 * a new container and replace the resolver.
 */
using Unity;
using Unity.Injection;
using System;
using System.Configuration;
using System.Web;
using System.Web.Http;
using Zalbevan.CDMS.Repository.Contracts.Master;
using Zalbevan.CDMS.Repository.Implementations.Master;
using Zalbevan.CDMS.Service.Master;
using Zalbevan.CDMS.Repository.Contracts.Account;
using Zalbevan.CDMS.Repository.Implementations.Account;
using Zalbevan.CDMS.Service.Account;
using Zalbevan.CDMS.Repository.Contracts.Presales;
using Zalbevan.CDMS.Repository.Implementations.Presales;
using Zalbevan.CDMS.Service.Contracts.Presales;
using Zalbevan.CDMS.Service.PreSales;
using Zalbevan.CDMS.Repository.Contracts.Sync;
using Zalbevan.CDMS.Repository.Implementations.Sync;
using Zalbevan.CDMS.Service.Sync;
using Zalbevan.CDMS.Repository.Contracts.Sales;
using Zalbevan.CDMS.Repository.Implementations.Sales;
using Zalbevan.CDMS.Service.Contracts.Sales;
using Zalbevan.CDMS.Service.Sales;
using Zalbevan.CDMS.Repository.Contracts.Installer;
using Zalbevan.CDMS.Repository.Implementations.Installer;
using Zalbevan.CDMS.Service.Contracts.Installer;
using Zalbevan.CDMS.Service.Installer;
using Zalbevan.CDMS.Repository.Contracts.Receipt;
using Zalbevan.CDMS.Repository.Implementations.Receipt;
using Zalbevan.CDMS.Service.Receipt;
using Zalbevan.CDMS.Repository.Contracts.Spares;
using Zalbevan.CDMS.Repository.Implementations.Spares;
using Zalbevan.CDMS.Service.Contracts.Spares;
using Zalbevan.CDMS.Service.Spares;
using Zalbevan.CDMS.Repository.Contracts.Service;
using Zalbevan.CDMS.Repository.Implementations.Service;
using Zalbevan.CDMS.Service.Contracts.Service;
using Zalbevan.CDMS.Service.Service;
using Zalbevan.CDMS.Repository.Contracts.SalesReturn;
using Zalbevan.CDMS.Repository.Implementations.SalesReturn;
using Zalbevan.CDMS.Service.SalesReturn;
using Zalbevan.CDMS.Repository.Contracts.Admin;
using Zalbevan.CDMS.Repository.Implementations.Admin;
using Zalbevan.CDMS.Service.Admin;
using Zalbevan.CDMS.Repository.Contracts.CallCenter;
using Zalbevan.CDMS.Repository.Implementations.CallCenter;
using Zalbevan.CDMS.Service.CallCenter;
using Zalbevan.CDMS.Repository.Contracts.XmlOilData;
using Zalbevan.CDMS.Repository.Implementations.XmlOilData;
using Zalbevan.CDMS.Service.XmlOilData;
using Zalbevan.CDMS.Repository.Contracts.CustomerConnect;
using Zalbevan.CDMS.Service.CustomerConnect;
using Zalbevan.CDMS.Repository.Implementations.CustomerConnect;
using Zalbevan.CDMS.Repository.Contracts.DigiSense;
using Zalbevan.CDMS.Service.DigiSense;
using Zalbevan.CDMS.Repository.Implementations.DigiSense;
using Zalbevan.CDMS.Repository.Contracts.BillingData;
using Zalbevan.CDMS.Repository.Implementations.BillingData;
using Zalbevan.CDMS.Service.BillingData;
using Zalbevan.CDMS.Repository.Contracts.BigQueryData;
using Zalbevan.CDMS.Repository.Implementations.BigQueryData;
using Zalbevan.CDMS.Service.BigQueryData;
using Zalbevan.CDMS.Repository.Contracts.EInvoiceDealer;
using Zalbevan.CDMS.Repository.Implementations.EInvoiceDealer;
using Zalbevan.CDMS.Service.EInvoiceDealer;
using Zalbevan.CDMS.Repository.Contracts.ProductDetails;
using Zalbevan.CDMS.Repository.Implementations.ProductDetails;
using Zalbevan.CDMS.Service.ProductDetails;
using Zalbevan.CDMS.Repository.Contracts.CustomerConsent;
using Zalbevan.CDMS.Repository.Implementations.CustomerConsent;
using Zalbevan.CDMS.Service.CustomerConsent;
using Zalbevan.CDMS.Repository.Contracts.MstConfiguration;
using Zalbevan.CDMS.Repository.Implementations.MstConfiguration;
using Zalbevan.CDMS.Service.Configuration;
using Unity.WebApi;
using Zalbevan.CDMS.Repository.Contracts.StandAlone;
using Zalbevan.CDMS.Service.StandAlone;
using System.Web.Http.Dependencies;

namespace Zalbevan.CDMS.WebAPI
{
    /// <summary>
    /// Specifies the Unity configuration for the main container.
    /// </summary>
    public static class UnityConfig
    {
        /// <summary>
        /// Registrations without a lifetime manager are transient in Unity, so every resolve of a
        /// service builds a fresh service and a fresh repository; the order between a repository
        /// and its service does not matter because parameters are resolved only when the service is
        /// requested.
        /// </summary>
        public static void RegisterComponents()
        {
            // Register components

            UnityContainer container = new UnityContainer();
            string connCDMS = Convert.ToString(ConfigurationManager.AppSettings["CDMS"]);

            // IProductMasterRepository must be mapped, otherwise Unity cannot satisfy the
            // constructor named below and resolving IProductMasterService fails.
            container.RegisterType<IProductMasterRepository, ProductMasterRepository>();
            // InjectionConstructor picks the ProductMasterService constructor whose single
            // parameter is IProductMasterRepository, so that constructor must exist; the argument
            // is resolved from the container, giving a ProductMasterRepository.
            container.RegisterType<IProductMasterService, ProductMasterService>(
                new InjectionConstructor(typeof(IProductMasterRepository)));

            // The same repository-then-service pattern repeats for each area below; a new area
            // needs both lines or its service constructor cannot be satisfied.
            container.RegisterType<IAccountRepository, AccountRepository>();
            container.RegisterType<IAccountService, AccountService>(
                new InjectionConstructor(typeof(IAccountRepository)));

            container.RegisterType<IEnquiryManagementRepository, EnquiryManagementRepository>();
            container.RegisterType<IEnquiryManagementService, EnquiryManagementService>(
                new InjectionConstructor(typeof(IEnquiryManagementRepository)));

            // Each RegisterType call replaces any earlier mapping for the same interface, so a
            // duplicate registration later in this method would win.
            container.RegisterType<ISalesRepository, SalesRepository>();
            container.RegisterType<ISalesService, SalesService>(
                new InjectionConstructor(typeof(ISalesRepository)));

            container.RegisterType<ISyncRepository, SyncRepository>();
            container.RegisterType<ISyncService, SyncService>(
                new InjectionConstructor(typeof(ISyncRepository)));

            container.RegisterType<IInstallerRepository, InstallerRepository>();
            container.RegisterType<IInstallerService, InstallerService>(
                new InjectionConstructor(typeof(IInstallerRepository)));

            container.RegisterType<IReceiptRepository, ReceiptRepository>();
            container.RegisterType<IReceiptService, ReceiptService>(
                new InjectionConstructor(typeof(IReceiptRepository)));
            container.RegisterType<ISparesRepository, SparesRepository>();
            container.RegisterType<ISparesService, SparesService>(
                new InjectionConstructor(typeof(ISparesRepository)));
            container.RegisterType<IServiceManagementRepository, ServiceManagementRepository>();
            container.RegisterType<IServiceManagementService, ServiceManagementService>(
                new InjectionConstructor(typeof(IServiceManagementRepository)));
            // This maps to SalesReturnService, not the empty SalesreturnService class in this
            // namespace, whose name differs in case.
            container.RegisterType<ISalesReturnRepository, SalesReturnRepository>();
            container.RegisterType<ISalesReturnService, SalesReturnService>(
                new InjectionConstructor(typeof(ISalesReturnRepository)));

            container.RegisterType<IAdminRepository, AdminRepository>();
            container.RegisterType<IAdminService, AdminService>(
                new InjectionConstructor(typeof(IAdminRepository)));
            container.RegisterType<ICallCenterRepository, CallCenterRepository>();
            // IOtherMasterRepository has no service of its own in this container; it is mapped to
            // feed CallCenterService.
            container.RegisterType<IOtherMasterRepository, OtherMasterRepository>();
            // CallCenterService is the one service here built from two repositories; the typeof
            // list must match its constructor's parameter order, ICallCenterRepository first.
            container.RegisterType<ICallCenterService, CallCenterService>(
                new InjectionConstructor(typeof(ICallCenterRepository), typeof(IOtherMasterRepository)));

            container.RegisterType<IXmlOilDataRepository, XmlOilDataRepository>();
            // Here the service-side mapping is IXmlOilData to XmlOilData, without the Service
            // suffix the other pairs use.
            container.RegisterType<IXmlOilData, XmlOilData>(
                new InjectionConstructor(typeof(IXmlOilDataRepository)));

            container.RegisterType<ICustomerConnectRepository, CustomerConnectRepository>();
            container.RegisterType<ICustomerConnectService, CustomerConnectService>(
                new InjectionConstructor(typeof(ICustomerConnectRepository)));

            // Competitor data gets its own repository and service pair, separate from the
            // CustomerConnect pair above.
            container.RegisterType<ICustomerConnectCompetitorRepository, CustomerConnectCompetitorRepository>();
            container.RegisterType<ICustomerConnectCompetitorService, CustomerConnectCompetitorService>(
                new InjectionConstructor(typeof(ICustomerConnectCompetitorRepository)));

            container.RegisterType<IDigiSenseRepository, DigiSenseRepository>();
            // The interface name IDigisenseService differs in case from the DigiSenseService
            // class; consumers must request IDigisenseService exactly.
            container.RegisterType<IDigisenseService, DigiSenseService>(
                new InjectionConstructor(typeof(IDigiSenseRepository)));

            container.RegisterType<IBillingDataRepository, BillingDataRepository>();
            container.RegisterType<IBillingDataService, BillingDataService>(
                new InjectionConstructor(typeof(IBillingDataRepository)));

            container.RegisterType<IBigQueryDataRepository, BigQueryDataRepository>();
            container.RegisterType<IBigQueryDataService, BigQueryDataService>(
                new InjectionConstructor(typeof(IBigQueryDataRepository)));

            container.RegisterType<IEInvoiceDealerRepository, EInvoiceDealerRepository>();
            container.RegisterType<IEInvoiceDealerService, EInvoiceDealerService>(
                new InjectionConstructor(typeof(IEInvoiceDealerRepository)));
            container.RegisterType<IProductDetailsRepository, ProductDetailsRepository>();
            container.RegisterType<IProductDetailsService, ProductDetailsService>(
                new InjectionConstructor(typeof(IProductDetailsRepository)));

            container.RegisterType<ICustomerConsentRepository, CustomerConsentRepository>();
            container.RegisterType<ICustomerConsentService, CustomerConsentService>(
                new InjectionConstructor(typeof(ICustomerConsentRepository)));
            // ConfigurationLoader builds ConfigurationRepository directly with new, so it bypasses
            // this registration.
            container.RegisterType<IConfigurationRepository, ConfigurationRepository>();
            container.RegisterType<IConfigurationService, ConfigurationService>(
                new InjectionConstructor(typeof(IConfigurationRepository)));


            // From here on Web API asks this container for controllers and their constructor
            // arguments; an interface with no mapping makes resolving any controller that needs it
            // fail.
            GlobalConfiguration.Configuration.DependencyResolver = new UnityDependencyResolver(container);

             // Registered after the resolver is set, but into the same container object passed to
             // it, so requests made after startup still see the Chassis mapping.
             container.RegisterType<IChassisRepository, ChassisRepository>();
            container.RegisterType<IChassisService, ChassisService>(
                new InjectionConstructor(typeof(IChassisRepository)));
        }
    }
}
