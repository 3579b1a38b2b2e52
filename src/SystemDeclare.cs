/*
 * Declares attributes that mark types and members for StrangeIoC injection and mediation. The
 * class and interface attributes record a binding type, an InjectionBindingScope and an optional
 * name. The member attributes mark injected properties, the constructor to use, and methods to
 * call after construction or on teardown. Each class only stores its constructor arguments in
 * properties.
 */
using System;
using strange.extensions.injector.api;
 
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public class Implements : Attribute {
    /// <summary>
    /// With no arguments, DefaultInterface and Name stay null.
    /// </summary>
    public Implements() { }
    public Implements(InjectionBindingScope scope) { Scope = scope; }
    /// <summary>
    /// The Type overloads default the scope to SINGLE_CONTEXT; AllowMultiple lets one class carry
    /// several of these, e.g. one per interface.
    /// </summary>
    public Implements(Type t, InjectionBindingScope scope = InjectionBindingScope.SINGLE_CONTEXT) {
        DefaultInterface = t;
        Scope = scope;
    }

    public Implements(InjectionBindingScope scope, object name) {
        Scope = scope;
        Name = name;
    }
    public Implements(Type t, InjectionBindingScope scope, object name) {
        DefaultInterface = t;
        Name = name;
        Scope = scope;
    }
    public object Name { get; set; }
    public Type DefaultInterface { get; set; }
    public InjectionBindingScope Scope { get; set; }


}

/// <summary>
/// Placed on an interface to name the default concrete type for it; only one is allowed per
/// interface.
/// </summary>
[AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
public class ImplementedBy : Attribute {
    public ImplementedBy(Type t, InjectionBindingScope scope = InjectionBindingScope.SINGLE_CONTEXT) {
        DefaultType = t;
        Scope = scope;
    }

    public Type DefaultType { get; set; }
    public InjectionBindingScope Scope { get; set; }
}

/// <summary>
/// Placed on a view class to name its mediator type, the reverse direction of Mediates.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public class MediatedBy : Attribute {
    public MediatedBy(Type t) {
        MediatorType = t;
    }

    public Type MediatorType { get; set; }
}

//用于贴在UI组件的Class定义上的Announcement
//用于标注一个UI应该对应的Mediator 必须挂在Mediator上
//将不再需要在中Context中进行绑定
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
public class Mediates : Attribute {
    public Mediates(Type t) {
        ViewType = t;
    }

    public Type ViewType { get; set; }
}

//贴在需要注入数据的属性上
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class Inject : Attribute {
    public Inject() { }
    /// <summary>
    /// The optional name selects a named binding, matching the Name that Implements can carry.
    /// </summary>
    public Inject(object n) { name = n; }
    public object name { get; set; }
}

//贴在指定构造函数上以指导注入
[AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false, Inherited = true)]
public class Construct : Attribute {
    public Construct() { }
}


//注入时自动调用的后置构造函数(无参)
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class PostConstruct : Attribute {
    public PostConstruct() { }
    /// <summary>
    /// priority stays 0 when the parameterless constructor is used.
    /// </summary>
    public PostConstruct(int p) { priority = p; }
    public int priority { get; set; }
}


[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class Deconstruct : Attribute {
    public Deconstruct() { }
}
