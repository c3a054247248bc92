// Namespaces the scripts name in using directives.
namespace SERVICE { }
namespace GameItemDataBase { }
namespace CharSkill { }
