// Namespaces that files import with `using` and that hold nothing the build needs yet.
namespace DNHelper { }
namespace DNHlper { }
namespace Expert { }
namespace Dotnet { }
