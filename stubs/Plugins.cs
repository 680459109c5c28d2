// Stand-ins for the bought plug-ins: DOTween (the tweened value reaches its end at once) and the
// sci-fi effects pack's projectile (it keeps what Canon.Fire gives it).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            target.localPosition = new Vector3(endValue, target.localPosition.y, target.localPosition.z);
        }

        public static void DOFade(this Image target, float endValue, float duration)
        {
            target.color = new Color(target.color.r, target.color.g, target.color.b, endValue);
        }
    }
}

namespace SciFiArsenal
{
    public class SciFiProjectileScript : MonoBehaviour
    {
        public float Damage;
        public bool DamageCritique;
        public Color MyColor;
        public GameObject TargetProjectile;
    }
}
