// Stands in for the CMS maker's CmsQueryExtensions, of which the plug-in uses only the namespace.
namespace CmsQueryExtensions;
