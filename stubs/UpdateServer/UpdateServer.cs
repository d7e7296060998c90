// Stand-in for the game's update server (POST /game/upgrade), answered in-process: no request
// leaves the machine. It replies with the notice the host was started with, or with "nothing new"
// (the levels the game already has, no texts) when there is none.
using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine.Networking;

public static class UpdateServer
{
    public const string Address = "https://service.example:6443/game/";

    // The notice as the server's reply: {"one": update level, "two": update text,
    // "three": new-game level, "four": "GameA-GameB"}; null for none.
    public static string Notice;

    public static void Install()
    {
        UnityWebRequest.Responders[Address] = Answer;
    }

    static (long code, string body) Answer(UnityWebRequest request)
    {
        if (request.method != UnityWebRequest.kHttpVerbPOST || !request.url.EndsWith("/game/upgrade")) return (404, "");
        JsonNode body;
        try { body = JsonNode.Parse(System.Text.Encoding.UTF8.GetString(request.uploadHandler.data)); }
        catch (JsonException) { return (400, ""); }
        if (body?["name"] == null || body["language"] == null) return (400, "");
        JsonObject reply = Notice == null ? new JsonObject() : JsonNode.Parse(Notice).AsObject();
        var answer = new JsonObject
        {
            ["one"] = reply["one"]?.GetValue<int>() ?? 1,
            ["two"] = reply["two"]?.GetValue<string>() ?? "",
            ["three"] = reply["three"]?.GetValue<int>() ?? 1,
            ["four"] = reply["four"]?.GetValue<string>() ?? "",
        };
        return (200, answer.ToJsonString());
    }
}
