/// <summary>
/// Starting experience of a hero built for display: Common is a fresh hero with no experience.
/// </summary>
public enum HeroAttr
{
    Common = 0
}
