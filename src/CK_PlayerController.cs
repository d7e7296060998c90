using UnityEngine;

/// <summary>
/// ColosseumKing's archer. It plays as the KillOrcs archer (KO_PlayerController, its near twin)
/// and also keeps whether the timing bar judged the last power shot a strike.
/// </summary>
public class CK_PlayerController : KO_PlayerController {
    public bool IsStrike { get; set; }
}
