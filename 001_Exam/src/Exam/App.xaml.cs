using System.Windows;

namespace exam
{
    public partial class App : Application
    {
    }
}
