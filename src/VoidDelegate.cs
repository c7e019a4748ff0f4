/// <summary>
/// Type for any callback that takes no arguments and returns nothing.
/// </summary>
public delegate void VoidDelegate();
