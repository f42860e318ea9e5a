namespace Ixdalin.CertMaker.Model
{
    /// <summary>
    /// Values 0 through 2 are explicit so that stored numbers keep their meaning.
    /// </summary>
    public enum UnattendedModes
    {
		/// <summary>
		/// Not Applicable
		/// </summary>
		NotApplicable = 0,
		/// <summary>
		/// Enabled
		/// </summary>
		Enabled = 1,
		/// <summary>
		/// Disabled
		/// </summary>
		Disabled = 2
    };
}
