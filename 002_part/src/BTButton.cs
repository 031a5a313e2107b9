/// <summary>
/// The project's own button: a UIButton of the UI kit.
/// </summary>
public class BTButton : UIButton
{
}
