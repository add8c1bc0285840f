// Device share-sheet stand-in for the NativeShare plug-in: no share sheet here; it logs and records what it was handed.
using UnityEngine;

public class NativeShare : MonoBehaviour
{
    internal string sharedBody;
    internal string sharedFilePath;

    public void Share(string body, string filePath, string url, string subject)
    {
        sharedBody = body;
        sharedFilePath = filePath;
        Debug.Log($"Share sheet: \"{body}\" with {filePath}");
    }
}
