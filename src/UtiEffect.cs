/// <summary>
/// Grow pixels and points returned by Spawner.GainUtiEffect for Player.UseUti.
/// </summary>
public class UtiEffect
{
    public UtiEffect(int grow, int points)
    {
        Grow = grow;
        Points = points;
    }
    public int Grow { get; set; }
    public int Points { get; set; }
}
