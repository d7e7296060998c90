/*
 * Reads a JSON text asset into a typed list model and prints each entry. It then builds a small
 * JSON object with LitJson's streaming writer and parses it back into a dynamic node tree. Start
 * does the typed read first and then calls MergerJson, which does not use the asset.
 */
using UnityEngine;
using System.Text;
using LitJson;


public class JsonDeserialize : MonoBehaviour
{
    public TextAsset jsonText;

    void Start()
    {
        

        TextAsset jsontext1 = jsonText;

        // Keys are matched to public field names, so the text needs an infoList array whose
        // objects carry panelTypeString and path keys.
        JsonObjectModel objectModel = JsonMapper.ToObject<JsonObjectModel>(jsontext1.text);

        foreach (var item in objectModel.infoList)
        {

            print(item.panelTypeString + " " + item.path);
        }

        print("==============================");
        MergerJson();

    }

    //合并JSON
    public void MergerJson()
    {
        //首先创建一个字符串JSON对象的编码
        StringBuilder jsonString = new StringBuilder();

        //然后创建一个JsonWriter
        JsonWriter JW = new JsonWriter(jsonString);

        //开始元素是一个对象
        JW.WriteObjectStart();

        //首先需要写入对象的属性名字
        JW.WritePropertyName("Name");

        //然后写入属性的数据
        JW.Write("Kevin");

        //然后再写下一个属性
        /**********************************/
        JW.WritePropertyName("Age");
        JW.Write(26);
        /**********************************/

        //接下来需要写一个女孩的对象数组
        JW.WritePropertyName("Girl");

        //数组的开始
        JW.WriteArrayStart();

        //数组中的第一个对象开始
        JW.WriteObjectStart();

        //对象的属性
        JW.WritePropertyName("name");
        JW.Write("Lina");
        JW.WritePropertyName("age");
        JW.Write(24);

        //对象的结束
        JW.WriteObjectEnd();


        //数组中的第二个对象开始
        JW.WriteObjectStart();

        //对象的属性
        JW.WritePropertyName("name");
        JW.Write("Mira");
        JW.WritePropertyName("age");
        JW.Write(26);

        //对象的结束
        JW.WriteObjectEnd();


        //数组的结束
        JW.WriteArrayEnd();


        //对象的结束
        JW.WriteObjectEnd();


        //至此Json的数据搞定

        //然后继续解析出来
        print(jsonString);

        //首先可以将JSON数据用这种方式解析出来,解析为一个Json的节点
        JsonData jsonObject = JsonMapper.ToObject(jsonString.ToString());

        // The casts must match the stored kinds: Name was written as a string and Age as the
        // integer 26, so (int) reads it back.
        print("name = " + (string)jsonObject["Name"]);

        print("Age = " + (int)jsonObject["Age"]);

        //然后可以解析说有的孩子的节点
        JsonData Girls = jsonObject["Girl"];

        // Count is 2 here, one for each object written between the array start and end.
        for (int i = 0; i < Girls.Count; i++)
        {

            print("Girl name = " + Girls[i]["name"]);
            print("Girl age = " + (int)Girls[i]["age"]);

        }

    }

}
