// Namespaces that files import with `using` and that hold nothing the build needs yet.
namespace DNHlper { }
namespace Expert { }
