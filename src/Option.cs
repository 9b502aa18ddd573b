/// <summary>
/// Six values, First through Sixth, numbered 0 to 5 by declaration order.
/// </summary>
internal enum Option
{
    First,
    Second,
    Third,
    Fourth,
    Fifth,
    Sixth
}
