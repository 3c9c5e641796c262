using System;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.AnalogInput
{
    /// <summary>
    /// Specifies the driver-defined measurement type.
    /// </summary>
    public enum SensorType
    {
        /// <summary>
        /// Accelerometer measurement
        /// </summary>
        Accelerometer,
        /// <summary>
        /// Acceleration single-ended measurement through charge converter,
        /// calibrated in acceleration, such as m/s2 or g.
        /// </summary>
        AccelerationCharge,
        /// <summary>
        /// Acceleration four-wire differential voltage measurement,
        /// calibrated in acceleration, such as m/s2 or g.
        /// </summary>
        AccelerationFourWire,
        /// <summary>
        /// Bridge force measurement.
        /// </summary>
        BridgeForce,
        /// <summary>
        /// Bridge pressure measurement.
        /// </summary>
        BridgePressure,
        /// <summary>
        /// Bridge strain gage measurement.
        /// </summary>
        BridgeStrainGage,
        /// <summary>
        /// Bridge torque measurement.
        /// </summary>
        BridgeTorque,
        /// <summary>
        /// Charge measurement.
        /// </summary>
        Charge,
        /// <summary>
        /// Current measurement.
        /// </summary>
        Current,
        /// <summary>
        /// Custom voltage excitation measurement.
        /// </summary>
        CustomVoltageExcitation,
        /// <summary>
        /// Dynamic force measurement.
        /// </summary>
        DynamicForce,
        /// <summary>
        /// Eddy current proximity probe measurement.
        /// </summary>
        EddyCurrentProximityProbe,
        /// <summary>
        /// Linear variable differential transformer measurement.
        /// </summary>
        Lvdt,
        /// <summary>
        /// Microphone measurement.
        /// </summary>
        Microphone,
        /// <summary>
        /// Resistance measurement.
        /// </summary>
        Resistance,
        /// <summary>
        /// Resistance temperature detector measurement.
        /// </summary>
        Rtd,
        /// <summary>
        /// Rotary variable differential transformer measurement.
        /// </summary>
        Rvdt,
        /// <summary>
        /// Thermistor measurement.
        /// </summary>
        Thermistor,
        /// <summary>
        /// Thermocouple measurement.
        /// </summary>
        Thermocouple,
        /// <summary>
        /// Velocimeter measurement.
        /// </summary>
        Velocimeter,
        /// <summary>
        /// Voltage measurement.
        /// </summary>
        Voltage
    }

    /// <summary>
    /// Specifies operating mode configured for excitation.
    /// </summary>
    public enum ExcitationSource
    {
        /// <summary>
        /// Excitation is disabled.
        /// </summary>
        None,
        /// <summary>
        /// Excitation is internal.
        /// </summary>
        Internal,
        /// <summary>
        /// Excitation is external.
        /// </summary>
        External
    }

    /// <summary>
    /// Specifies the shunt calibration select port (a, b).
    /// </summary>
    public enum ShuntCalibrationSelect
    {
        /// <summary>
        /// Shunt calibration select is A.
        /// </summary>
        A,
        /// <summary>
        /// Shunt calibration select is B.
        /// </summary>
        B
    }

    /// <summary>
    /// Specifies the shunt element location (R1, R2, R3, R4).
    /// </summary>
    public enum ShuntElementLocation
    {
        /// <summary>
        /// Location is none.
        /// </summary>
        None,
        /// <summary>
        /// Location is R1.
        /// </summary>
        R1,
        /// <summary>
        /// Location is R2.
        /// </summary>
        R2,
        /// <summary>
        /// Location is R3.
        /// </summary>
        R3,
        /// <summary>
        /// Location is R4.
        /// </summary>
        R4
    }

    /// <summary>
    /// Select between internal or external shunt calibration source.
    /// </summary>
    public enum ShuntCalibrationSource
    {
        /// <summary>
        /// Internal shunt calibration source.
        /// </summary>
        Internal,
        /// <summary>
        /// External shunt calibration source.
        /// </summary>
        External
    }

    /// <summary>
    /// Select between internal or external shunt resistor.
    /// </summary>
    public enum ShuntLocation
    {
        /// <summary>
        /// Internal shunt resistor.
        /// </summary>
        Internal,
        /// <summary>
        /// External shunt resistor.
        /// </summary>
        External
    }

    /// <summary>
    /// Enum for excitation wire mode.
    /// </summary>
    public enum ExcitationWireMode
    {
        /// <summary>
        /// Four-wire excitation mode.
        /// </summary>
        FourWire,
        /// <summary>
        /// Five-wire excitation mode.
        /// </summary>
        FiveWire,
        /// <summary>
        /// Six-wire excitation mode.
        /// </summary>
        SixWire
    }

    /// <summary>
    /// Enum for coupling.
    /// </summary>
    public enum Coupling
    {
        /// <summary>
        /// Analog Input channel property ac.
        /// </summary>
        AC,
        /// <summary>
        /// Analog Input channel property dc.
        /// </summary>
        DC
    }

    /// <summary>
    /// Enum for terminal configuration.
    /// </summary>
    public enum TerminalConfiguration
    {
        /// <summary>
        /// Analog Input configure terminal as default
        /// </summary>
        Default,
        /// <summary>
        /// Analog Input configure terminal as Differential
        /// </summary>
        Differential,
        /// <summary>
        /// Analog Input configure terminal as Referenced Single-Ended
        /// </summary>
        Rse,
        /// <summary>
        /// Analog Input configure terminal as Non Referenced Single-Ended
        /// </summary>
        Nrse,
        /// <summary>
        /// Analog Input configure terminal as Pseudo Differential.
        /// </summary>
        Pseudodifferential
    }

            /// <summary>
        /// Specifies the resistance temperature detector type.
        /// </summary>
    public enum RtdType
    {
        /// <summary>
        /// Resistance temperature detector type is Pt3750.
        /// </summary>
        Pt3750,
        /// <summary>
        /// Resistance temperature detector type is Pt3851.
        /// </summary>
        Pt3851,
        /// <summary>
        /// Resistance temperature detector type is Pt3911.
        /// </summary>
        Pt3911,
        /// <summary>
        /// Resistance temperature detector type is Pt3916.
        /// </summary>
        Pt3916,
        /// <summary>
        /// Resistance temperature detector type is Pt3920.
        /// </summary>
        Pt3920,
        /// <summary>
        /// Resistance temperature detector type is Pt3928.
        /// </summary>
        Pt3928,
        /// <summary>
        /// Resistance temperature detector type is Custom.
        /// </summary>
        Custom
    }

            /// <summary>
        /// Specifies the resistance connection type.
        /// </summary>
    public enum ResistanceConnectionType
    {
        /// <summary>
        /// Two-wire resistance connection type.
        /// </summary>
        TwoWire,
        /// <summary>
        /// Three-wire resistance connection type.
        /// </summary>
        ThreeWire,
        /// <summary>
        /// Four-wire resistance connection type.
        /// </summary>
        FourWire
    }

            /// <summary>
        /// Specifies the excitation type.
        /// </summary>
    public enum ThermistorExcitationType
    {
        /// <summary>
        /// Excitation type is Current.
        /// </summary>
        Current,
        /// <summary>
        /// Excitation type is Voltage.
        /// </summary>
        Voltage
    }

            /// <summary>
        /// Specifies the source used for cold-junction compensation.
        /// </summary>
    public enum CjcSource
    {
        /// <summary>
        /// Cold-Junction Compensation type comes from built-in source.
        /// </summary>
        BuiltIn,
        /// <summary>
        /// Cold-Junction Compensation type comes from specified constant.
        /// </summary>
        Constant,
        /// <summary>
        /// Cold-Junction Compensation type comes from specified sensor.
        /// </summary>
        Sensor
    }
}

namespace NationalInstruments.InstrumentFramework.AnalogInput.Internal
{
    /// <summary>
    /// Specifies the driver-defined measurement group.
    /// </summary>
    public enum SensorGroup
    {
        /// <summary>
        /// Electrical group.
        /// </summary>
        Electrical,
        /// <summary>
        /// Temperature group.
        /// </summary>
        Temperature,
        /// <summary>
        /// Bridge group.
        /// </summary>
        Bridge,
        /// <summary>
        /// IEPE group.
        /// </summary>
        Iepe,
        /// <summary>
        /// Proximity probe group.
        /// </summary>
        ProximityProbe,
        /// <summary>
        /// Displacement/position group.
        /// </summary>
        Displacement
    }
}

namespace NationalInstruments.InstrumentFramework.AnalogInput.Thermocouple
{
            /// <summary>
        /// Specifies the thermocouple type.
        /// </summary>
    public enum ThermocoupleType
    {
        /// <summary>
        /// Thermocouple type is J.
        /// </summary>
        J,
        /// <summary>
        /// Thermocouple type is K.
        /// </summary>
        K,
        /// <summary>
        /// Thermocouple type is N.
        /// </summary>
        N,
        /// <summary>
        /// Thermocouple type is R.
        /// </summary>
        R,
        /// <summary>
        /// Thermocouple type is S.
        /// </summary>
        S,
        /// <summary>
        /// Thermocouple type is T.
        /// </summary>
        T,
        /// <summary>
        /// Thermocouple type is B.
        /// </summary>
        B,
        /// <summary>
        /// Thermocouple type is E.
        /// </summary>
        E
    }
}
