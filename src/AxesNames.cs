using System;

/// <summary>
/// One input scheme: the Input axes a kite reads and how they are applied.
/// </summary>
[Serializable]
public class AxesNames
{
    public string Horizontal;
    public string Vertical;
    public string Pull;
    public bool SwitchAxis;
    public bool InvertVertical;
}
