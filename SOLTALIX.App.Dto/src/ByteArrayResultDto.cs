/*
 * Result that pairs raw bytes with the inherited success flag and error.
 */
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    public class ByteArrayResultDto : BaseDto
    {
        public byte[] Bytes { get; set; }
    }
}
