// The namespace Ixrivan.Configuration, which SystemCache imports; the engine reads its one setting (the connection
// string) through Ixrivan.Application.DatabaseFactory, so nothing more stands here.
namespace Ixrivan.Configuration
{
}
