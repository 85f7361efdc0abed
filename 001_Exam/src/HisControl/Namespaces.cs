// Namespaces of the maker's libraries that the hospital screens import but whose classes they do not use.
namespace HisDataBase { }
namespace Common { }
namespace BLL.Report { }
namespace BLL.Report.LIS { }
