/*
 * Builds a dialogue box out of a background panel that holds a portrait image, a title label and a
 * body-text label, and can fade all four out together. The two shorter create overloads pass their
 * arguments to the full one, defaulting to no parent and Top/Left alignment. The full create adds
 * the component to a fresh GameObject and registers it under the parent. It then builds the
 * children on bgPanel and only afterwards copies position, size and alignment onto the dialogue
 * object. fadeOut returns an easing whose callback rewrites the alpha of each child's colour on
 * every step.
 */
using UnityEngine;

public class DialoguePanel : EvilGuiComponent{
    public static int barSize = 166;

    public EvilGuiPanel bgPanel;
    public EvilGuiImage image;
    public EvilGuiLabel title, text;

    // creation methods

    public static DialoguePanel create(
        string name,
        Texture2D image,
        string title, string dialogue,
        int x, int y, int w, int h, float textRatio)
    {
        // With no parent component, the panel is placed by its own x/y and Top/Left alignment.
        return DialoguePanel.create(
            name,
            image, title, dialogue,
            x, y, w, h, textRatio,
            null, EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
    }
    public static DialoguePanel create(
        string name,
        Texture2D image,
        string title, string dialogue,
        int x, int y, int w, int h, float textRatio,
        EvilGuiComponent parentComponent)
    {
        return DialoguePanel.create(
            name,
            image, title, dialogue,
            x, y, w, h, textRatio,
            parentComponent,
            EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
    }
    public static DialoguePanel create(
        string name,
        Texture2D image,
        string title, string dialogue,
        int x, int y, int w, int h, float textRatio,
        EvilGuiComponent parentComponent,
        EvilGuiComponent.Align verticalAlign, EvilGuiComponent.Align horizontalAlign)
    {
        GameObject go = new GameObject();
        EvilGui evilgui = EvilGui.instance();

        // AddComponent by type name returns a plain Component, and the `as` cast gives the
        // concrete DialoguePanel.
        DialoguePanel dialoguepanel = go.AddComponent("DialoguePanel") as DialoguePanel;
        dialoguepanel.attachTransform = dialoguepanel.transform;
        dialoguepanel.setName(name);
        dialoguepanel.register(parentComponent);

        // The background panel gets the caller's rectangle and alignment directly and is created
        // with a null parent, not with this dialogue component as its parent.
        dialoguepanel.bgPanel = EvilGuiPanel.create(name + "_dialoguePanel", x, y, w, h, null, verticalAlign, horizontalAlign);
        dialoguepanel.bgPanel.setSkin("PanelComplexDialogue");
        // The image size follows screen height with integer division. For example, at a height of
        // 1080, imgw = 1080/3*2 = 720 and imgsize = 360, so the image is created with 360 and 720
        // and an x of -180, middle-left on the panel.
        int imgw = Screen.height / 3 * 2;
        int imgsize = imgw / 2;
        dialoguepanel.image = EvilGuiImage.create(name + "_image", image, -imgsize / 2, 0, imgsize, imgw, dialoguepanel.bgPanel, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Left);
        // The image's zorder is taken from bgPanel's current value, so it stays one step below
        // wherever the panel was placed at creation.
        dialoguepanel.image.zorder = dialoguepanel.bgPanel.zorder - 1;
        // The title's y offset scales with textRatio and is floored. For example, a ratio of 1.0
        // gives -26 and 0.5 gives -13, above the panel's top edge.
        dialoguepanel.title = EvilGuiLabel.create(name + "_title", title, 48, Mathf.FloorToInt(-26.0f * textRatio), dialoguepanel.bgPanel);
        dialoguepanel.title.setSkin("PanelComplexDialogue_Title");
        dialoguepanel.title.setAlignment(EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
        dialoguepanel.title.setFontScale(textRatio);

        dialoguepanel.text = EvilGuiLabel.create(name + "_text", dialogue, 28, 28, dialoguepanel.bgPanel);
        dialoguepanel.text.setSkin("PanelComplexDialogue_Text");
        dialoguepanel.text.setAlignment(EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Left);
        dialoguepanel.text.setFontScale(textRatio);

        // The geometry is copied onto the dialogue object only after all children exist, so
        // nothing built earlier depends on these values.
        dialoguepanel.w = w; dialoguepanel.h = h;
        dialoguepanel.x = x; dialoguepanel.y = y;
        dialoguepanel.verticalAlign = verticalAlign;
        dialoguepanel.horizontalAlign = horizontalAlign;
        dialoguepanel.masterComponent = dialoguepanel;
        dialoguepanel.evilgui = evilgui;

        return dialoguepanel;
    }


    // Component methods
    
    public void setTitle(string _title) {title.setText(_title);}
    public void setDialogue(string _dialogue) { text.setText(_dialogue); }

    public override void onSkinChange(string skinName) { }


    // Easings
    public Easing fadeOut()
    {
        // The easing runs val linearly from 1 to 0 over 0.5, calling the delegate with each
        // intermediate value.
        return Easing.easeFloat(1.0f, 0.0f, 0.5f, EasingType.Linear).setOnEasingProgressFloat(
            delegate(Easing es, float val)
            {
                // Each child is null-checked on every step, so a child that is gone is skipped
                // while the rest keep fading. Each colour keeps its skin's textColor RGB and takes
                // only its alpha from val.
                if (title != null)
                    title.setColor(new Color(title.skin.textColor.r, title.skin.textColor.g, title.skin.textColor.b, val));
                if (bgPanel != null)
                    bgPanel.setColor(new Color(bgPanel.skin.textColor.r, bgPanel.skin.textColor.g, bgPanel.skin.textColor.b, val));
                if (text != null)
                    text.setColor(new Color(text.skin.textColor.r, text.skin.textColor.g, text.skin.textColor.b, val));
                if (image != null)
                    image.setColor(new Color(image.skin.textColor.r, image.skin.textColor.g, image.skin.textColor.b, val));
            });   
    }
}
