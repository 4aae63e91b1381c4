/*
 * Describes one line of dialogue: who speaks, which audio clip plays, how long it lasts, which
 * sentence follows, the events it needs, and the answers, scene objects and timeline it carries.
 */
using System.Collections.Generic;

public class DialogueSentence
{
    public DialogueTimeline timeline;
    public List<string> neededEvents;
    public List<DialogueAnswer> answers;
    public List<DialogueSceneObjStatus> sceneObjs;
    public string character;
    public string fileAudio;
    public string eventActivated;
    public int IDtext;
    public int _ID;
    public string ID_sentence;
    public int priority;
    public float timeout;
    public float t_initTalk;
    public float labialIntensity;
    public float timeblendLabial;
    /// <summary>
    /// Names the sentence that DialogueView passes to SelectSentence when this one times out.
    /// </summary>
    public string LINK;
    public int neededConfidence;
    public int bonusConfidence;
    public bool needLessConfidence;
    public bool needMoreConfidence;
    public bool notJumpable;
    public bool resetDialogueEvents;

    /// <summary>
    /// Both IDs default to -1, and the three lists and the timeline start empty so callers can add
    /// to them directly. A sentence lasts 5 seconds unless loaded data sets timeout.
    /// </summary>
    public DialogueSentence()
    {
        _ID = -1;
        ID_sentence = string.Empty;
        character = string.Empty;
        fileAudio = string.Empty;
        eventActivated = string.Empty;
        IDtext = -1;
        priority = 0;
        timeout = 5.0f;
        t_initTalk = 0.0f;
        timeblendLabial = 0.3f;
        labialIntensity = 1.0f;
        LINK = string.Empty;
        neededConfidence = 0;
        bonusConfidence = 0;
        needLessConfidence = false;
        needMoreConfidence = false;
        notJumpable = false;
        resetDialogueEvents = false;
        neededEvents = new List<string>();
        answers = new List<DialogueAnswer>();
        sceneObjs = new List<DialogueSceneObjStatus>();
        timeline = new DialogueTimeline();
    }
}
