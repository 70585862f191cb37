/*
 * Spawns NumberOfNPC copies of a yellow "@" at the world origin when the scene starts, all stacked
 * on one spot. SpawnType 0 uses TextMeshPro components; any other value uses legacy TextMesh with
 * TheFont, so TheFont must be assigned in that case.
 */
using UnityEngine;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0;
        public int NumberOfNPC = 12;   
        public Font TheFont;


        private void Awake()
        {
        }

        // Start is called before the first frame update
        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // The spawn type is checked for each object, but its value does not change inside
                // the loop, so all objects are of one kind.
                if (SpawnType == 0)
                {
                    // Create Empty GameObject
                    GameObject new_GO = new GameObject();
                    new_GO.transform.position = new Vector3(0, 0, 0);

                    // Add TextMesh Pro Component
                    TextMeshPro m_textMeshPro = new_GO.AddComponent<TextMeshPro>();
                    m_textMeshPro.alignment = TextAlignmentOptions.Center;
                    // Both branches use size 96 and the same colour, so the two text systems draw
                    // matching output.
                    m_textMeshPro.fontSize = 96;
                    m_textMeshPro.text = "@";
                    m_textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    // Create Empty GameObject
                    GameObject new_GO = new GameObject();
                    new_GO.transform.position = new Vector3(0, 0, 0);

                    TextMesh textMesh = new_GO.AddComponent<TextMesh>();
                    // The renderer must use the font's own material, or the legacy TextMesh glyphs
                    // do not draw from the font atlas.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                }
            }
        }
    }
}
