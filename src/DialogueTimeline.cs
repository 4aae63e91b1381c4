/*
 * Stores the timed actions of a sentence: one CharacterTimeline per character with expression
 * (morph) and skeletal actions, plus environment animation actions. DialogueView fires each action
 * once its clock passes the action's time.
 */
using System.Collections.Generic;

public class DialogueTimeline
{
    /// <summary>
    /// DialogueView reads entry i as the timeline of its characters[i], so the order must match
    /// that list.
    /// </summary>
    public List<CharacterTimeline> chars_timeline;
    public List<TimelineAction> anims_timeline;

    public DialogueTimeline()
    {
        anims_timeline = new List<TimelineAction>();
        chars_timeline = new List<CharacterTimeline>();
    }

    public class TimelineAction
    {
        public float time;
        public string name;
        public float timeblend;
        public float speed;

        public TimelineAction()
        {
            time = 0.0f;
            name = string.Empty;
            timeblend = 0.2f;
            speed = 1.0f;
        }
    }

    public class CharacterTimeline
    {
        public List<TimelineAction> morphs;
        public List<TimelineAction> skanim;

        public CharacterTimeline()
        {
            morphs = new List<TimelineAction>();
            skanim = new List<TimelineAction>();
        }
    }
}
