// Replacement of the third-party file-browser asset: the scripts import its namespace and use nothing from it.
namespace SimpleFileBrowser { }
