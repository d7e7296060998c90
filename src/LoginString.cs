/*
 * Writes the opening of a JSON object and three properties into a local StringBuilder. Start is
 * empty, and the builder is not kept.
 */
using UnityEngine ;
using System.Text;
using LitJson;
public class LoginString : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
   void WriteString()
    {
        StringBuilder sb = new StringBuilder ();
        JsonWriter writer = new JsonWriter (sb);
        writer.WriteObjectStart();
        writer.WritePropertyName("addr");
        writer.Write("test:test:test:test");
        writer.WritePropertyName("ver");
        writer.Write(1);
        writer.WritePropertyName("TestGame");
        writer.Write(1);
    }
}
