// People: one row of the loopback message display, a "name, age" line and the line it came from.
// Missing from the first commit; written from MessageProcessor, which fills and updates it.
namespace Renrano.ForWinform
{
    public class People
    {
        public string Name { get; set; }
        public int Age { get; set; }
        public string Message { get; set; }
    }
}
