/*
 * Marks an assembly, at most once, with a feature switch. Enabled is fixed by the constructor,
 * while Active starts true and can be changed through a named argument or the setter.
 */
using System;

[AttributeUsage( AttributeTargets.Assembly, AllowMultiple = false, Inherited = false )]
[global::System.Runtime.InteropServices.ComVisible( true )]
sealed class EnabledFeatureAttribute : Attribute
{
  private bool enabled;
  private bool active;

  public EnabledFeatureAttribute( bool enabled )
  {
    this.enabled = enabled;
    active = true;
  }

  public bool Enabled
  {
    get { return enabled; }
  }

  public bool Active
  {
    get { return active; }
    set { active = value; }
  }
}
