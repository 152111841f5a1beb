/*
 * Checks the error, attribute and construction helpers of the core library. RaldalorErr.Mk makes
 * an error that carries a formatted message and either an enum code or an exception. A code
 * answers only to its own enum type, and asking with any other type throws ApplicationException.
 * The assembly attributes declared below give GetSingleAttribute three cases: one attribute
 * present once, one type absent, and one type present twice through the two metadata entries.
 * TypeFactory.MakeInstance is asked to build this class under each constructor visibility.
 */
using System;
using System.Reflection;
using Soldetix.Raldalor;
using Xunit;

[assembly: AssemblyMetadata("first", "1")]
[assembly: AssemblyMetadata("second", "2")]
[assembly: AssemblyDescription("Tests of the Soldetix.Raldalor libraries")]

namespace Libraries.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Two enum types, so that a code of one type can be asked for as the other.
        /// </summary>
        enum LogicError { TaskNotFound, NameInUse }
        enum OtherError { Any }

        [Fact]
        public void ErrorWithCodeAnswersOnlyForItsCodeType()
        {
            // The message is formatted from its placeholders, so '{0}' is filled with "Mail".
            IRaldalorErr err = RaldalorErr.Mk(LogicError.NameInUse, "Name '{0}' in use", "Mail");

            Assert.Equal("Name 'Mail' in use", err.ErrorMessage);
            Assert.True(err.IsErrorCode(LogicError.NameInUse));
            Assert.False(err.IsErrorCode(LogicError.TaskNotFound));
            Assert.Equal(LogicError.NameInUse, err.GetErrorCode<LogicError>());
            // Asking for a code of another enum type throws. The message names that type in full,
            // with + between CoreTests and the nested type.
            var ex = Assert.Throws<ApplicationException>(() => err.GetErrorCode<OtherError>());
            Assert.Contains("'Libraries.Tests.CoreTests+OtherError'", ex.Message);
        }

        [Fact]
        public void ErrorWithoutCodeHasNoCode()
        {
            // Made from an exception rather than an enum value, this error has no code to give.
            IRaldalorErr err = RaldalorErr.Mk(new InvalidOperationException(), "Failed");

            Assert.False(err.IsErrorCode<LogicError>());
            Assert.Throws<ApplicationException>(() => err.GetErrorCode<LogicError>());
        }

        [Fact]
        public void SingleAssemblyAttribute()
        {
            Assembly assembly = typeof(CoreTests).Assembly;

            Assert.Equal("Tests of the Soldetix.Raldalor libraries", assembly.GetSingleAttribute<AssemblyDescriptionAttribute>(false).Description);
            // An attribute type that is absent gives null, not an exception. Only more than one
            // match throws.
            Assert.Null(assembly.GetSingleAttribute<AssemblyCompanyAttribute>(false));
            var ex = Assert.Throws<ApplicationException>(() => assembly.GetSingleAttribute<AssemblyMetadataAttribute>(false));
            Assert.Equal("The assembly carries more than one attribute of type 'System.Reflection.AssemblyMetadataAttribute'.", ex.Message);
        }

        [Fact]
        public void TypeFactoryHonoursConstructorVisibility()
        {
            // CoreTests declares no constructor, so it has only the implicit public one. Asking
            // for a non-public constructor fails, and the message names the type.
            Assert.IsType<CoreTests>(TypeFactory.MakeInstance<CoreTests>(TypeFactory.ConstructorVisibility.Public));
            var ex = Assert.Throws<ApplicationException>(() => TypeFactory.MakeInstance(typeof(CoreTests), TypeFactory.ConstructorVisibility.NonPublic));
            Assert.Contains("'Libraries.Tests.CoreTests'", ex.Message);
        }
    }
}
