namespace Zalbevan.CDMS.BusinessModel.Service
{
    /// <summary>
    /// Asks for the service history of one vehicle.
    /// </summary>
    public class ServiceHistory
    {
        public int VehicleId { get; set; }
    }
}
