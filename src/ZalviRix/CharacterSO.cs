/*
 * Character asset holding an id, a name and a favorability string.
 */
using UnityEngine;

namespace ZalviRix
{
    [CreateAssetMenu(fileName = "New Character", menuName = "Magic/Character")]
    public class CharacterSO : SOBase
    {
        public int id;
        public string characterName;
        public string favorability;
    }
}
