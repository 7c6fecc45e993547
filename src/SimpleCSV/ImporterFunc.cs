/*
 * Delegate shapes that turn one input string into a value, one generic and one untyped.
 */
namespace SimpleCSV
{
    public delegate Value ImporterFunc<Value>(string input);

    internal delegate object ImporterFunc(string str);
}
