// Stand-in for the SmartLocalization plug-in: the scripts import its namespace and use none of its types.
namespace SmartLocalization { }
