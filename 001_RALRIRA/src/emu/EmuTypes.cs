namespace emu
{
    /// <summary>
    /// Same values as RALRIRA.LabelState, kept as a separate type in this namespace.
    /// </summary>
    public enum LabelState : int
    {
        normal = 0,
        selected = 1,
        copy = 2,
    }

    public delegate void WellsControlEventDelegate(object source, bool selected);
}
