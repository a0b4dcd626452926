/*
 * Empty page type; all behaviour is inherited from PageBase.
 */
using UnityEngine;

namespace ZalviRix
{
    public class BoxPage : PageBase
    {
      
    }
}
