/*
 * Static per-level star counts that survive scene loads; loadscene reads them to unlock
 * level-select buttons.
 */
using UnityEngine;

public class StarController : MonoBehaviour
{
    public static int levelOneStars = 0;
    public static int levelTwoStars = 0;
    public static int levelThreeStars = 0;
    public static int levelFourStars = 0;
    public static int levelFiveStars = 0;
    public static int levelSixStars = 0;
    public static int levelSevenStars = 0;
    public static int levelEightStars = 0;
}
