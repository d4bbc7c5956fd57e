// Stands in for Unity's engine (UnityEngine): placeholder until the engine stand-in lands.
namespace UnityEngine { }
