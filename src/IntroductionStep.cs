/// <summary>
/// Tutorial main steps. FINISH lies past every main step ID, so with mainStep set to it
/// IntroductionManager.IsMainStepFinished is true.
/// </summary>
public class IntroductionStep
{
    public const int FINISH = 999;
}
