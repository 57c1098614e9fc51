/*
 * Tests the reflection and serialization helpers: the annotation readers on PropertyInfo,
 * RequiredArrayAttribute, the SerializationInfo readers that fall back to camel-case names, and
 * ModelDescriptor and ObjectPair. Only the ModelDescriptor test uses the shared host, taking its
 * model metadata provider and JSON serializer from the host's services.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using TelreTo.Expressions;
using TelreTo.Selmenex.Attributes;
using TelreTo.Selmenex.Extensions;
using Xunit;

namespace TelreTo.Selmenex.Tests
{
    public class ModelHelperTests : IClassFixture<ExampleFactory>
    {
        private readonly ExampleFactory _factory;

        public ModelHelperTests(ExampleFactory factory)
        {
            _factory = factory;
        }

        private class Annotated
        {
            [Required(ErrorMessage = "R")]
            [Display(Name = "Code")]
            [MaxLength(5)]
            [MinLength(2)]
            [RegularExpression("a+", ErrorMessage = "E")]
            [Range(1, 10, ErrorMessage = "X")]
            public string Full { get; set; }

            public string Bare { get; set; }

            public int Computed => 1;
        }

        [Fact]
        public void TypeExtensionReadsAnnotationsAndDefaultsWithoutThem()
        {
            var full = typeof(Annotated).GetProperty("Full");
            var bare = typeof(Annotated).GetProperty("Bare");

            // Each reader returns the value of the matching annotation. The range bounds come back
            // as the doubles 10 and 1, although Range was given ints.
            Assert.Equal(("R", true, "Code", 5, 2, "a+", "E", 10d, 1d, "X"), (full.HasRequiredMessage(), full.IsRequired(), full.GetDisplayValue(), full.HasMaximumInputLength(), full.HasMinimumInputLength(), full.HasRegexPattern(), full.HasRegexPatternErrorMessage(), full.HasMaxRangeValue(), full.HasMinRangeValue(), full.HasRangeMessage()));
            // Without annotations the readers return empty strings, zero and false, and the
            // display value falls back to the property name.
            Assert.Equal(("", false, "Bare", 0, 0, "", "", 0d, 0d, ""), (bare.HasRequiredMessage(), bare.IsRequired(), bare.GetDisplayValue(), bare.HasMaximumInputLength(), bare.HasMinimumInputLength(), bare.HasRegexPattern(), bare.HasRegexPatternErrorMessage(), bare.HasMaxRangeValue(), bare.HasMinRangeValue(), bare.HasRangeMessage()));
        }

        [Fact]
        public void RequiredArrayAcceptsOnlyANonEmptyList()
        {
            var attribute = new RequiredArrayAttribute();

            Assert.True(attribute.IsValid(new List<int> { 1 }));
            Assert.False(attribute.IsValid(new int[0]));
            Assert.False(attribute.IsValid(null));
            // A string is rejected even though it is enumerable.
            Assert.False(attribute.IsValid("abc"));
        }

        [Fact]
        public void SerializationInfoReadsTheNameThenItsCamelCase()
        {
#pragma warning disable SYSLIB0050
            // SYSLIB0050 is suppressed because this SerializationInfo constructor belongs to the
            // obsolete formatter-based serialization API.
            var info = new SerializationInfo(typeof(object), new FormatterConverter());
#pragma warning restore SYSLIB0050
            info.AddValue("Title", "T");
            info.AddValue("name", "camel");
            info.AddValue("isOn", true);

            Assert.Equal("T", info.GetStringInvariant("Title"));
            // No entry named Name exists, so the reader finds the camel-case name entry instead.
            // Title is found under the name it was stored with.
            Assert.Equal("camel", info.GetStringInvariant("Name"));
            Assert.Equal("camel", info.GetValueInvariant("Name", typeof(string)));
            Assert.True(info.TryGetBoolean("IsOn"));
            // A name that is missing in both forms throws SerializationException.
            Assert.Throws<SerializationException>(() => info.GetStringInvariant("Missing"));
        }

        [Fact]
        public void ModelDescriptorListsFieldsAndObjectPairItsTypeName()
        {
            var descriptor = new ModelDescriptor(typeof(Annotated), _factory.Services.GetRequiredService<IModelMetadataProvider>(), _factory.Services.GetRequiredService<IJsonSerializer>());

            // Fields follow declaration order. The get-only Computed is listed but is not
            // editable.
            Assert.Equal(new[] { ("Full", typeof(string), true), ("Bare", typeof(string), true), ("Computed", typeof(int), false) }, descriptor.Fields.Select(x => (x.Member, x.MemberType, x.IsEditable)));
            Assert.Equal(new Dictionary<string, object> { ["TypeFullName"] = "A.B" }, new ObjectPair { TypeFullName = "A.B" }.ToJson());
            // With TypeFullName unset, the dictionary is empty rather than holding a null entry.
            Assert.Empty(new ObjectPair().ToJson());
        }
    }
}
