/*
 * Gives each listed renderer its own material copy and sets one random emission colour on all of
 * them. Copies are destroyed with the object. NewCustomer passes this GameObject to
 * DialogueManager.
 */
using UnityEngine;

public class ShipRandomizer : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer[] meshRenderers;
    
    private Material[] materialInstances;

    [SerializeField]
    private Color newColor;

    // Use this for initialization
	void Start ()
	{
	    materialInstances = new Material[meshRenderers.Length];

	    for (int i = 0; i < meshRenderers.Length; i++)
	    {
	        // The copy keeps recolouring from changing the shared material used elsewhere.
	        materialInstances[i] = Instantiate(meshRenderers[i].sharedMaterial);
	        meshRenderers[i].material = materialInstances[i];
	    }

	    Randomize();
	}
	
	public void Randomize ()
	{
	    // Random hue with fixed saturation 0.5 and full value, so always a bright pastel.
	    newColor = Color.HSVToRGB(Random.Range(0f, 1f), 0.5f, 1);
	    for (int i = 0; i < meshRenderers.Length; i++)
	    {
	        materialInstances[i].SetColor("_EmissionColor", newColor);
        }
	}

	void OnDestroy ()
	{
	    for (int i = 0; i < materialInstances.Length; i++)
	    {
	        // Instantiated materials are not freed automatically.
	        Destroy(materialInstances[i]);
	    }
	}

	public void NewCustomer()
    {
        DialogueManager.instance.ResetDialogue(gameObject);
    }
}
