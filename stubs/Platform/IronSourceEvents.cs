// Stand-in for the IronSource ads SDK's event listener component (an outside SDK): a plain
// component that receives no ad events.
using UnityEngine;

public class IronSourceEvents : MonoBehaviour
{
}
