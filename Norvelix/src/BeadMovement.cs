namespace Norvelix
{
    /// <summary>
    /// How a bead moved into its container; no container reports anything with it yet.
    /// </summary>
    public class BeadMovement
    {
    }
}
