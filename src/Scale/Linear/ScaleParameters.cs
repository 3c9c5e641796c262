/*
 * Holds a linear scale's fixed slope and y-intercept together with an on/off flag. The scale type
 * is always reported as Linear.
 */
namespace NationalInstruments.InstrumentFramework.AnalogInput.Scale.Linear
{
    public sealed class ScaleParameters : IScaleParameters
    {
        private readonly double slope;
        private readonly double yIntercept;
        private bool enabled;

        public ScaleParameters(double slope, double yIntercept)
        {
            this.slope = slope;
            this.yIntercept = yIntercept;
            // A new scale starts disabled; only a caller setting Enabled turns it on.
            this.enabled = false;
        }

        public ScaleType ScaleType => ScaleType.Linear;

        public bool Enabled
        {
            get => this.enabled;
            set => this.enabled = value;
        }

        public double Slope => this.slope;

        public double YIntercept => this.yIntercept;
    }
}
