namespace Ixdalin.CertMakerComponent.CustomControl.Views
{
    /// <summary>
    ///     retrieves resourcestring by key given from Application
    /// </summary>
    public interface IResourceManager
    {
        /// <summary>
        /// Converter passes enum names as keys here.
        /// </summary>
        string GetString(string key);
    }
}
