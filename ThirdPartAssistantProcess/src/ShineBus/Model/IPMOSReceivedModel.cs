namespace ShineBus.Model
{
}
