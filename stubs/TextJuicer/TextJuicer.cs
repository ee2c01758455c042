// Stand-in for Bruno Mikoski's TextJuicer (animated UI text): a modifier applied to a character's vertices at its progress.
using UnityEngine;

namespace BrunoMikoski.TextJuicer
{
    public class CharacterData
    {
        public float Progress;

        public CharacterData(float progress)
        {
            Progress = progress;
        }
    }

    public abstract class VertexModifier : MonoBehaviour
    {
        public abstract void Apply(CharacterData characterData, ref UIVertex uiVertex);
    }
}
