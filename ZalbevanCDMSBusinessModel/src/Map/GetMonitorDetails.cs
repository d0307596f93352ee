/*
 * Holds a vehicle monitoring snapshot. It covers engine RPM against a threshold, driving time,
 * service log and status, and temperatures. It also covers fuel consumed, level and threshold,
 * average speed, alert count, boolean condition flags, and engine hours and status as text.
 */
namespace Zalbevan.CDMS.BusinessModel.Map
{
    public class GetMonitorDetails
    {
        public double avgEngRPM { get; set; }
        public double engineRPMThresholdValue { get; set; }
        public double drivingTime { get; set; }
        /// <summary>
        /// Typed object, so it accepts any value shape and needs a type check before use.
        /// </summary>
        public object vehicleStatus { get; set; }
        public int serviceLog { get; set; }
        public string serviceStatus { get; set; }
        public double avgEngTemp { get; set; }
        public int fuelConsumed { get; set; }
        public string fuelStatus { get; set; }
        public int fuelLevelThresholdValue { get; set; }
        public int avgSpeed { get; set; }
        public int alertsCount { get; set; }
        /// <summary>
        /// An int, while avgEngTemp is a double.
        /// </summary>
        public int engineTemperature { get; set; }
        public bool batteryChargingStatus { get; set; }
        public bool is4WDEngaged { get; set; }
        public bool isLowOilPressure { get; set; }
        public bool airFilterClogStatus { get; set; }
        public int fuelLevelPercentage { get; set; }
        public bool fuelLevelStatus { get; set; }
        public bool isWaterInFuel { get; set; }
        public string currentEngineTemperatureStatus { get; set; }
        /// <summary>
        /// Engine hours, lastUpdated and batteryVoltage are strings, so summing or comparing them
        /// needs parsing first.
        /// </summary>
        public string todaysEngineHours { get; set; }
        public string totalEngineHours { get; set; }
        public string tractorStatus { get; set; }
        public string lastUpdated { get; set; }
        public string batteryVoltage { get; set; }
        /// <summary>
        /// A bool, unlike the string tractorStatus.
        /// </summary>
        public bool engineStatus { get; set; }
    }
}
