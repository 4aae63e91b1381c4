/// <summary>
/// Menu entry exposing a label, an inner value and a settable float.
/// </summary>
public interface IMenuKeyValue
{
    string label { get; }
    string innerValue { get; }

    float floatValue { set; get; }
}
