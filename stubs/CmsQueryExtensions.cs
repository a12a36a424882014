// Stands in for the CMS maker's CmsQueryExtensions: only its namespace is used.
namespace CmsQueryExtensions;
