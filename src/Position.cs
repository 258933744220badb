/// <summary>
/// Formation positions of the gamer's heroes; HeroA is formation group 1, the campaign formation.
/// </summary>
public enum Position
{
    HeroA = 1
}
