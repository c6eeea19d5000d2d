// Stand-in for the statistics library the game used: QNorm, the normal distribution's quantile,
// handed on to MathNet.Numerics.
public static class Statistics
{
	/// <summary>The value below which a normal(mean, sd) draw falls with probability p.</summary>
	public static double QNorm(double p, double mean, double sd)
	{
		return MathNet.Numerics.Distributions.Normal.InvCDF(mean, sd, p);
	}
}
