/*
 * Names licensed client features; only company access hierarchy is listed.
 */
namespace PELDEBEX.ServerCluster.License
{
    public enum ClientFeatureType
    {
        CompanyAccessHierarchy
    }
}
