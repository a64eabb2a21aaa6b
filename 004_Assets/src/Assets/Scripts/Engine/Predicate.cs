namespace Assets.Scripts.Engine
{
    /// <summary>
    /// Define predicates in order to abstract boolean operation.
    /// From http://en.wikipedia.org/wiki/Predicate_(mathematical_logic) :
    ///     In mathematical logic, a predicate is the part of a logical expression consisting of a verb
    ///     and its arguments. A simple sentence can be broken down into a predicate and some number of
    ///     arguments (or possibly no arguments at all, if the sentence is a tautology). 
    ///     In predicate logic, the truth or falsity of a predicate requires further analysis.
    ///     For example, in the first-order predicate calculus, a predicate's truth or falsity must be determinable from the meaning of its verb as established in some universe of discourse known as the domain of discourse, and from the arguments. The support of a predicate is the set of objects in the domain that, when substituted for the arguments, make the predicate true.
    ///
    /// </summary>
    public delegate bool Predicate<T1, T2>           (T1 obj1, T2 _obj2);
    public delegate bool Predicate<T1, T2, T3>      (T1 obj1, T2 _obj2, T3 _obj3);
}
