namespace NationalInstruments.InstrumentFramework.AnalogInput.Bridge
{
    /// <summary>
    /// Specifies the bridge configuration for input sensors.
    /// </summary>
    public enum BridgeConfiguration
    {
        /// <summary>
        /// Full Bridge I configuration.
        /// </summary>
        FullBridgeI,
        /// <summary>
        /// Full Bridge II configuration.
        /// </summary>
        FullBridgeII,
        /// <summary>
        /// Full Bridge III configuration.
        /// </summary>
        FullBridgeIII,
        /// <summary>
        /// Half Bridge I configuration.
        /// </summary>
        HalfBridgeI,
        /// <summary>
        /// Half Bridge II configuration.
        /// </summary>
        HalfBridgeII,
        /// <summary>
        /// Quarter Bridge I configuration.
        /// </summary>
        QuarterBridgeI,
        /// <summary>
        /// Quarter Bridge II configuration.
        /// </summary>
        QuarterBridgeII,
        /// <summary>
        /// Full Bridge configuration.
        /// </summary>
        FullBridge,
        /// <summary>
        /// Half Bridge configuration.
        /// </summary>
        HalfBridge,
        /// <summary>
        /// Quarter Bridge configuration.
        /// </summary>
        QuarterBridge,
        /// <summary>
        /// None configuration.
        /// </summary>
        NoneBridge
    }
}
