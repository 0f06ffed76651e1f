namespace Sollenix.Commons.Backend.Dto
{
    /// <summary>
    /// One entry of the "tags" array of the filters metadata (<see cref="FiltersMetaDto.Tags"/>). No caller
    /// reads a tag's fields, so none are mapped.
    /// </summary>
    public class TagDto
    {
    }
}
