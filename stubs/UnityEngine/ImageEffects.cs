// Stand-in for the Standard Assets camera image effects: each is a component whose `enabled`
// says whether the effect is on; nothing is rendered.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour { }

public class NoiseEffect : MonoBehaviour { }

public class SepiaToneEffect : MonoBehaviour { }

public class TwirlEffect : MonoBehaviour
{
	public float angle;
}
