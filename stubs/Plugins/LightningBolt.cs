// Stand-in for the LightningBolt effect: a drawn effect, so here a plain behaviour that is switched on.
using UnityEngine;

public class LightningBolt : MonoBehaviour { }
