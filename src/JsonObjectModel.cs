/*
 * Top-level model whose infoList receives the JSON array of entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class JsonObjectModel
{
    public List<JsonArrayModel> infoList;
}
