using System;
using System.Collections.Generic;

/// <summary>
/// Name identifies the message. Body is untyped, so receivers must cast it. Type is optional.
/// </summary>
public interface IMessage
{

    /// <summary>
    /// The Name of this IMessage.
    /// </summary>
    string Name
    {
        get;
    }

    /// <summary>
    /// The Body of this IMessage. It could be anything, 
    /// from an object to a List of objects.
    /// </summary>
    object Body
    {
        get;
        set;
    }

    /// <summary>
    /// The Type of this IMessage (optional).
    /// </summary>
    string Type
    {
        get;
        set;
    }

    /// <returns>String representation of this IMessage.</returns>
    string ToString();
}
