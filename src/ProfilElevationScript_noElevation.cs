/*
 * The panel chosen by the NoElevation setting: buttons, slider and labels, without the curve.
 */
public class ProfilElevationScript_noElevation : ProfilElevationBase
{
}
