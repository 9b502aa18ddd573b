/*
 * Attaches display settings (visible, required, label and hidden) to assemblies, types, members,
 * parameters and delegates, and may appear several times on the same target.
 */
using System;

[global::System.Runtime.InteropServices.ComVisible( true )]
[System.AttributeUsageAttribute( System.AttributeTargets.Assembly | System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Interface | System.AttributeTargets.Parameter | System.AttributeTargets.Delegate, AllowMultiple = true, Inherited = false )]
sealed class PropertyDisplayAttribute : Attribute
{
  private bool visible;
  private bool required;
  private string label;
  private bool hidden;

  /// <summary>
  /// By default Visible, Required and Hidden are all true and Label is an empty string rather than
  /// null, so a bare attribute sets every flag; named arguments override each one.
  /// </summary>
  public PropertyDisplayAttribute()
  {
    visible = true;
    required = true;
    label = "";
    hidden = true;
  }

  public bool Visible
  {
    get { return visible; }
    set { visible = value; }
  }

  public bool Required
  {
    get { return required; }
    set { required = value; }
  }

  public string Label
  {
    get { return label; }
    set { label = value; }
  }

  public bool Hidden
  {
    get { return hidden; }
    set { hidden = value; }
  }
}
