// How a new dialog treats the one already showing.
public enum DialogShow
{
    REPLACE_CURRENT, // closes it
    STACK,           // hides it until the new one closes
    OVER_CURRENT     // leaves it showing under the new one
}
