// Stand-in for SunnyUI (Sunny.UI), which the package registry does not serve: the style enums the
// project names. Only the values it uses.
namespace Sunny.UI
{
    /// <summary>Colour theme of a control. The stand-in keeps the value and draws plain controls.</summary>
    public enum UIStyle
    {
        Custom,
        Blue,
        Gray,
    }

    /// <summary>Colour scheme of a navigation menu.</summary>
    public enum UIMenuStyle
    {
        Custom,
        White,
    }

    /// <summary>Drop-down style of a combo control.</summary>
    public enum UIDropDownStyle
    {
        DropDown,
        DropDownList,
    }
}
