// The binding. Nodes are wired before they wake, as a scene holds them.
using System;
using System.Collections.Generic;
using System.Reflection;
using Galroza.UI;
using Galroza.UI.Binding;
using Galroza.UI.Binding.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class BindingTests : SceneTest
{
	private enum Fish { Clown, Angel }

	public BindingTests()
	{
		// Each test starts from a reset engine, so counts such as the warnings below begin at
		// zero.
		Engine.Reset(Folder);
	}

	/// <summary>
	/// The object is created inactive and wired before SetActive(true), so the node wakes with its
	/// references already set.
	/// </summary>
	private static T Node<T>(Action<T> wire = null) where T : Component
	{
		var go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		T node = go.AddComponent<T>();
		if (wire != null) wire(node);
		go.SetActive(true);
		return node;
	}

	private static BindReference Ref(Object target, string member)
	{
		return new BindReference { Target = target, MemberName = member };
	}

	/// <summary>
	/// With the defaults 0, 0, false and null, a plain Value() reads as zero, false or null on
	/// every output.
	/// </summary>
	private static ConstantValue Value(int i = 0, float f = 0, bool b = false, string s = null)
	{
		return Node<ConstantValue>(c =>
		{
			c.IntValue = i;
			c.FloatValue = f;
			c.BoolValue = b;
			c.StringValue = s;
		});
	}

	[Fact]
	public void BindablesReachTheScreenThroughNodesAndTheBinder()
	{
		// 3 + 4 = 7 flows through MathAdd and the format {0} fish to the label; after a = 10 it
		// reads 14 fish.
		ConstantValue a = Value(3), b = Value(4), format = Value(s: "{0} fish");
		var add = Node<MathAdd>(n => { n.First = Ref(a, "IntOutput"); n.Second = Ref(b, "IntOutput"); });
		var text = Node<StringFormatter>(n => { n.String = Ref(format, "StringOutput"); n.Arg1 = Ref(add, "Output"); });
		var label = new GameObject("Label").AddComponent<Text>();
		var shown = new GameObject("Shown");
		Node<MemberBinder>(n => { n.Source = Ref(text, "Output"); n.Target = label; n.TargetMember = "text"; });
		// A method can be the target: SetActive gets the negation of a's bool, so shown is active
		// while a is false.
		Node<MemberBinder>(n => { n.Source = Ref(Node<LogicalNot>(x => x.Input = Ref(a, "BoolOutput")), "Output"); n.Target = shown; n.TargetMember = "SetActive"; });
		Assert.Equal("7 fish", label.text);
		a.IntValue = 10;
		Assert.Equal("14 fish", label.text);
		Assert.True(shown.activeSelf);
		a.BoolValue = true;
		Assert.False(shown.activeSelf);
		// While add is disabled, b = 5 does not reach the label; enabling add recomputes 10 + 5 =
		// 15.
		add.enabled = false;
		b.IntValue = 5;
		Assert.Equal("14 fish", label.text);
		add.enabled = true;
		Assert.Equal("15 fish", label.text);
		// A BindReference with no target reads as the type's default, 0 for int.
		Assert.True(add.Output == 15 && new BindReference().GetValue<int>() == 0);
	}

	[Fact]
	public void TheBinderSkipsAMemberTheTargetLacksAndAValueThatCannotConvertGivesNull()
	{
		ConstantValue name = Value(s: "Nemo");
		var label = new GameObject("Label").AddComponent<Text>();
		// txet is not a member of Text, so the binder writes nothing and the label keeps its empty
		// text.
		Node<MemberBinder>(n => { n.Source = Ref(name, "StringOutput"); n.Target = label; n.TargetMember = "txet"; });
		name.StringValue = "Dory";
		Assert.Equal(string.Empty, label.text);
		// A value that cannot convert, Nemo to int or a bool to DateTime, reads as null instead of
		// throwing.
		Assert.Null(Ref(name, "StringOutput").GetValue(typeof(int)));
		Assert.Null(Ref(Value(b: true), "BoolOutput").GetValue(typeof(DateTime)));
	}

	[Fact]
	public void LogicAndMathsNodesFollowTheirRules()
	{
		// yes is (6, 2.5, true, x), no is (4, −1.5, false, null), none holds the defaults.
		ConstantValue yes = Value(6, 2.5f, true, "x"), no = Value(4, -1.5f, false), none = Value();
		Func<Object, string, BindReference> r = Ref;
		Assert.False(Node<LogicalAnd>(n => { n.First = r(yes, "BoolOutput"); n.Second = r(no, "BoolOutput"); }).Output);
		// Unwired inputs do not spoil LogicalAndMultiple: First and Third true give true, while a
		// single false Fifth gives false.
		Assert.True(Node<LogicalAndMultiple>(n => { n.First = r(yes, "BoolOutput"); n.Third = r(yes, "BoolOutput"); }).Output);
		Assert.False(Node<LogicalAndMultiple>(n => { n.Fifth = r(no, "BoolOutput"); }).Output);
		Assert.True(Node<LogicalAnyOf>(n => { n.Fourth = r(yes, "BoolOutput"); }).Output);
		Assert.True(Node<LogicalOr>(n => { n.First = r(no, "BoolOutput"); n.Second = r(yes, "BoolOutput"); }).Output);
		Assert.True(Node<LogicalNot>(n => n.Input = r(no, "BoolOutput")).Output);
		Assert.True(Node<LogicalGreaterThan>(n => { n.First = r(yes, "IntOutput"); n.Second = r(no, "IntOutput"); }).Output);
		// An input read through nullOutput makes the comparison false.
		Assert.False(Node<LogicalGreaterThan>(n => { n.First = r(none, "nullOutput"); n.Second = r(no, "IntOutput"); }).Output);
		Assert.True(Node<LogicalLessThaan>(n => { n.First = r(no, "FloatOutput"); n.Second = r(yes, "FloatOutput"); }).Output);
		Assert.True(Node<Equality>(n => { n.First = r(yes, "StringOutput"); n.Second = r(Value(s: "x"), "StringOutput"); }).Output);
		// Two inputs read through nullOutput are not equal.
		Assert.False(Node<Equality>(n => { n.First = r(none, "nullOutput"); n.Second = r(none, "nullOutput"); }).Output);
		// 6 / 4 = 1.5; a zero denominator from none gives positive infinity, not an error.
		Assert.Equal(1.5f, Node<MathDivide>(n => { n.Numerator = r(yes, "IntOutput"); n.Denominator = r(no, "IntOutput"); }).Output.Value);
		Assert.True(float.IsPositiveInfinity(Node<MathDivide>(n => { n.Numerator = r(yes, "IntOutput"); n.Denominator = r(none, "IntOutput"); }).Output));
		// Floor of −1.5 is −2; below, 6 × 4 = 24, 2.5 × −1.5 = −3.75 and 6 − 4 = 2.
		Assert.Equal(-2, Node<MathFloor>(n => n.First = r(no, "FloatOutput")).Output.Value);
		Assert.Equal(24, Node<MathMultiply>(n => { n.First = r(yes, "IntOutput"); n.Second = r(no, "IntOutput"); }).Output.Value);
		Assert.Equal(-3.75f, Node<MathMultiplyFloat>(n => { n.First = r(yes, "FloatOutput"); n.Second = r(no, "FloatOutput"); }).Output.Value);
		Assert.Equal(2, Node<MathSubtract>(n => { n.First = r(yes, "IntOutput"); n.Second = r(no, "IntOutput"); }).Output.Value);
	}

	[Fact]
	public void ConversionTimeAndConstantNodesFollowTheirRules()
	{
		var seconds = Value(125);
		Assert.Equal(new TimeSpan(0, 2, 5), Node<IntToTimeSpan>(n => n.Input = Ref(seconds, "IntOutput")).Output.Value);
		// Time stamps are milliseconds from the Unix epoch in UTC: 86400000 is one day, 43200000
		// twelve hours.
		var day = Node<TimeStampToDateTime>(n => n.Ulong = Ref(Value(86400000), "IntOutput"));
		var start = Node<TimeStampToDateTime>(n => n.Ulong = Ref(Value(0), "IntOutput"));
		var middle = Node<TimeStampToDateTime>(n => n.Ulong = Ref(Value(43200000), "IntOutput"));
		Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc), day.Output.Value);
		// Current 12 h between start 0 and end 24 h gives progress 12 / 24 = 0.5 and 24 − 12 = 12
		// h remaining.
		var progress = Node<Progress>(n => { n.StartTime = Ref(start, "Output"); n.EndTime = Ref(day, "Output"); n.CurrentTime = Ref(middle, "Output"); });
		Assert.Equal(0.5f, progress.ProgressAmount.Value);
		Assert.Equal(TimeSpan.FromHours(12), progress.RemainingTime.Value);
		// With the current time a day past the end and no start, remaining time is zero and
		// progress reads 0.
		var late = Node<Progress>(n => { n.EndTime = Ref(start, "Output"); n.CurrentTime = Ref(day, "Output"); });
		Assert.True(late.RemainingTime.Value == TimeSpan.Zero && late.ProgressAmount.Value == 0f);
		Assert.Equal("1970-01-02", Node<DateStringFormatter>(n => { n.String = Ref(Value(s: "{0:yyyy-MM-dd}"), "StringOutput"); n.dateTime1 = Ref(day, "Output"); }).Output.Value);
		Assert.Equal(string.Empty, Node<DateStringFormatter>().Output.Value);
		Assert.Equal("no", Node<ConditionalString>(n => { n.Input = Ref(Value(), "BoolOutput"); n.IfTrue = Ref(Value(s: "yes"), "StringOutput"); n.IfFalse = Ref(Value(s: "no"), "StringOutput"); }).Output.Value);
		var colour = Node<ConstantColour>();
		// Value is set after the node woke, and Output still reads it.
		colour.Value = Color.green;
		Assert.Equal(Color.green, colour.Output.Value);
		var fish = Node<ConstantEnum>(n =>
		{
			// Enum type and value are private fields, so they are set by reflection before waking;
			// Fish value 1 is Angel.
			typeof(ConstantEnum).GetField("assemblyQualifiedTypeName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(n, typeof(Fish).AssemblyQualifiedName);
			typeof(ConstantEnum).GetField("enumValue", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(n, 1);
		});
		Assert.Equal(Fish.Angel, fish.Output.Value);
		Assert.Null(Node<ConstantEnum>().Output.Value);
		Node<DebugLogNode>(n => n.First = Ref(seconds, "IntOutput"));
		seconds.IntValue = 1;
		Assert.Equal(2, Count("WARNING: DebugLogNode - this object has seen a binding change"));
	}

	/// <summary>
	/// Members of each kind the utilities tell apart: a Bindable field, a readonly field, a
	/// property, a one-argument method, a value-returning method and an enum-keyed dictionary of
	/// Bindables.
	/// </summary>
	private class Holder
	{
		public Bindable<int> Count = new Bindable<int>();
		public readonly int Fixed = 1;
		public int Size { get; set; }
		public void Resize(int size) { Size = size; }
		public int Total() { return Count.Value; }
		public Dictionary<Fish, Bindable<int>> PerFish = new Dictionary<Fish, Bindable<int>> { { Fish.Clown, new Bindable<int>() }, { Fish.Angel, new Bindable<int>() } };
	}

	[Fact]
	public void InputAndRectBindersAndBindingUtilsWorkAsTheirCodeSays()
	{
		var input = Node<InputFieldBinder>();
		// Setting the text raises InputField's onValueChanged, which reaches the binder's Text;
		// once the binder is disabled a new text is no longer copied.
		input.GetComponent<InputField>().text = "Nemo";
		Assert.True(input.Text.Value == "Nemo" && !input.IsEmpty);
		input.enabled = false;
		input.GetComponent<InputField>().text = string.Empty;
		Assert.Equal("Nemo", input.Text.Value);
		var rect = new GameObject("Bar", typeof(RectTransform)).AddComponent<RectTransformBinder>();
		Node<MemberBinder>(n => { n.Source = Ref(Value(f: 0.75f), "FloatOutput"); n.Target = rect; n.TargetMember = "Right"; });
		Assert.Equal(0.75f, ((RectTransform)rect.transform).anchorMax.x);

		Type type = typeof(Holder);
		Assert.IsAssignableFrom<FieldInfo>(BindingUtils.GetMemberInfo(type, "Count"));
		// A method is named with (), while a property setter is named by its property.
		Assert.Equal("Resize()", BindingUtils.FormatMemberName(BindingUtils.GetMemberInfo(type, "Resize")));
		Assert.Equal("Size", BindingUtils.FormatMemberName(type.GetMethod("set_Size")));
		// A readonly field has no type to set and a void method none to get, so both give null.
		Assert.Null(BindingUtils.UnderlyingSetType(BindingUtils.GetMemberInfo(type, "Fixed")));
		Assert.Equal(typeof(int), BindingUtils.UnderlyingGetType(BindingUtils.GetMemberInfo(type, "Total")));
		Assert.Null(BindingUtils.UnderlyingGetType(BindingUtils.GetMemberInfo(type, "Resize")));
		Assert.DoesNotContain(BindingUtils.GetMemberInfo(type, "Fixed"), BindingUtils.SettableMembers(type));
		Assert.Contains(BindingUtils.GetMemberInfo(type, "Resize"), BindingUtils.SettableMembers(type));
		// Only members holding Bindables are listed: Count, then PerFish.
		Assert.Equal(new[] { "Count", "PerFish" }, BindingUtils.GettableBindableMembers(type).ConvertAll(m => m.Name));
		Type keyType = null;
		// The Bindables' value type is returned and the key type is passed out through ref; a
		// string-keyed dictionary gives no unified type.
		Assert.Equal(typeof(int), BindingUtils.GetBindableDictionaryValueType(typeof(Dictionary<Fish, Bindable<int>>), ref keyType));
		Assert.Equal(typeof(Fish), keyType);
		Assert.Null(BindingUtils.UnifiedBindableValueType(typeof(Dictionary<string, Bindable<int>>)));
		var holder = new Holder();
		// Setting a method member calls it, so Resize(3) sets Size to 3.
		BindingUtils.SetMemberValue(BindingUtils.GetMemberInfo(type, "Resize"), holder, 3);
		Assert.Equal(3, BindingUtils.GetMemberValue(BindingUtils.GetMemberInfo(type, "Size"), holder));
		holder.PerFish.Populate(new Dictionary<Fish, int> { { Fish.Angel, 2 } });
		// Keys are taken as they are or mapped by a converter, here Clown parsed from its name.
		holder.PerFish.Populate(new Dictionary<string, int> { { "Clown", 4 } }, key => (Fish)Enum.Parse(typeof(Fish), key));
		Assert.True(holder.PerFish[Fish.Angel] == 2 && holder.PerFish[Fish.Clown] == 4);
		// A key the dictionary lacks throws KeyNotFoundException, so Populate only fills keys
		// already present.
		Assert.Throws<KeyNotFoundException>(() => new Dictionary<Fish, Bindable<int>>().Populate(new Dictionary<Fish, int> { { Fish.Angel, 2 } }));
	}
}
