// Stand-in for the outside "Reporter" on-device log viewer asset: a component that does nothing visible.
using UnityEngine;

public class Reporter : MonoBehaviour
{
}
