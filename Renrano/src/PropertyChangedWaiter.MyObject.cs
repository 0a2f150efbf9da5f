// MyObject: the object the example in PropertyChangedWaiter.cs waits on (missing from the first commit):
// one property, MyProperty, that reports its changes.
using System.ComponentModel;

public class MyObject : INotifyPropertyChanged
{
    private string myProperty;

    public event PropertyChangedEventHandler PropertyChanged;

    public string MyProperty
    {
        get { return myProperty; }
        set
        {
            myProperty = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MyProperty)));
        }
    }
}
