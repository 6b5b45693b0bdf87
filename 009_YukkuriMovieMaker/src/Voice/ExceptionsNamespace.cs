// Files of 009 (VOICEVOXDefaultEngineContext, KoemotionSharedStore, Transition, MainViewModel.2...)
// name this namespace in a using without taking any type from it; it is declared here so they compile.
namespace YukkuriMovieMaker.Exceptions
{
}
