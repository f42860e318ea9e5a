/*
 * Adapts a .NET ResourceManager to the IResourceManager interface by looking up strings by key in
 * the named resource set of the given assembly.
 */
namespace Ixdalin.CertMakerComponent.CustomControl.Views
{
    using System.Reflection;
    using System.Resources;

    public class IxdalinResourceManager : IResourceManager
    {
        private readonly ResourceManager _resourceManager;

        public IxdalinResourceManager(string resource, Assembly assembly)
        {
            _resourceManager = new ResourceManager(resource, assembly);
        }

        public string GetString(string key)
        {
            // Returns null when the key is absent from the resource set.
            return _resourceManager.GetString(key);
        }
    }
}
