/*
 * Empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace ZalviRix
{
    public class PopupController : MonoBehaviour
    {
        
    }
}
