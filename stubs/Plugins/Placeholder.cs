// Stands in for the SDK plug-ins: placeholder.
namespace Plugins { }
