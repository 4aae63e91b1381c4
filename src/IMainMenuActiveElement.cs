/*
 * Menu element with an ID and screen position, whose manager is set write-only.
 */
using UnityEngine;

public interface IMainMenuActiveElement
{
    string ID { get; }
    Vector2 ScreenCoordinates { get; }
    MainMenuActiveElementManager manager { set;} 
        
    void Click();
    void Confirm();
    void Destroy();

    void UpdateContents();
}
