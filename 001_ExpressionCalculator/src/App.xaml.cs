using System.Windows;

namespace ExpressionCalculator
{
    public partial class App : Application
    {
    }
}
