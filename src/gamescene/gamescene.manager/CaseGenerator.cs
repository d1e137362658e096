/*
 * Keeps the name pools, the suspect prefab and the start-car transform set in the editor, and
 * exposes them through a static Instance. Case generation draws random killer names and body-part
 * indices from these.
 */
using UnityEngine;

public class CaseGenerator : MonoBehaviour {

    /// <summary>
    /// Stays null until AInitialize runs on a scene instance.
    /// </summary>
    private static CaseGenerator _Instance;
    public string[] firstMaleNames;
    public string[] firstFemaleNames;
    public string[] secondNames;
    public NPCManager suspectPrefab;
    public Transform startCarTransform;


    #region Properties

    public static CaseGenerator Instance
    {
        get { return _Instance; }
    }

    #endregion

    public void AInitialize()
    {
        _Instance = this;
    }

    public string GenerateEnemyFirstName()
    {
        // Random.Range with ints leaves out the upper bound, so the index is in 0..Length-1; the
        // array must not be empty.
        return firstMaleNames[Random.Range(0, firstMaleNames.Length)];
    }

    public string GenerateEnemyLastName()
    {
        return secondNames[Random.Range(0, secondNames.Length)];
    }
    public NPCBody GenerateNPCBody(NPCGender gender)
    {
        // Each part is an index into the matching prefab array. For example, 4 heads give a head
        // value from 0 to 3.
        return new NPCBody()
        {
            gender = gender,
            head = Random.Range(0, suspectPrefab.heads.Length),
            hair = Random.Range(0, suspectPrefab.hairs.Length),
            pants = Random.Range(0, suspectPrefab.pants.Length),
            shirt = Random.Range(0, suspectPrefab.shirts.Length),
            shoes = Random.Range(0, suspectPrefab.shoes.Length),
        };
    }
}
