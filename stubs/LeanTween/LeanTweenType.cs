// Stand-in for LeanTween: the eases the game picks (linear is the default of a serialized field).
public enum LeanTweenType
{
    linear,
    easeOutQuart,
    easeInBounce
}
