/*
 * Pressing L gives the attached renderer's material a random texture from BG_Textures.
 */
using UnityEngine;

public class BGTextureController : MonoBehaviour
{
    public Texture[] BG_Textures;
    private Texture MainTex;
    private Renderer BGRenderer;

	// Use this for initialization
	void Start () {
        BGRenderer = GetComponent<Renderer>();
	}

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            RandomTextureChanger();
        }
    }

    public void RandomTextureChanger()
    {
        // The int overload of Random.Range excludes its upper bound, so indices run 0 to Length-1.
        BGRenderer.material.mainTexture = BG_Textures[Random.Range(0, BG_Textures.Length)];
    }
}
