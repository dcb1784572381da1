/*
 * Replaces the message encoder of WebHttpBinding with a wrapper chain: the binding's element list
 * gets Encoding in place of the original encoding element, Encoding builds Factory, and Factory
 * hands out one shared Encoder. The Encoder defaults a missing content type to application/xml and
 * returns an empty message for an empty body. Writing, content types and versions all pass through
 * to the wrapped encoder.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace QUASAREN.Platform
{
    /// <summary>
    /// WebHttpBinding whose encoder takes a request without a Content-Type or a body, as a POST or
    /// PUT without a body is often sent: Mono's own encoder throws on the first, which ends the
    /// process, and drops the connection on the second.
    /// </summary>
    public class QUASARENWebHttpBinding : WebHttpBinding
    {
        public override BindingElementCollection CreateBindingElements()
        {
            var elements = base.CreateBindingElements();
            var encoding = elements.Find<MessageEncodingBindingElement>();
            // Replaced at the same index so the transport element still follows the encoding
            // element, as a channel stack requires.
            elements[elements.IndexOf(encoding)] = new Encoding(encoding);
            return elements;
        }

        private class Encoding : MessageEncodingBindingElement
        {
            private readonly MessageEncodingBindingElement m_inner;

            public Encoding(MessageEncodingBindingElement inner)
            {
                m_inner = inner;
            }

            public override MessageEncoderFactory CreateMessageEncoderFactory()
            {
                // Each call wraps a new inner factory.
                return new Factory(m_inner.CreateMessageEncoderFactory());
            }

            public override MessageVersion MessageVersion
            {
                get { return m_inner.MessageVersion; }
                set { m_inner.MessageVersion = value; }
            }

            public override BindingElement Clone()
            {
                // Clone must produce the wrapper again; cloning only the inner element would lose
                // the lenient encoder.
                return new Encoding((MessageEncodingBindingElement)m_inner.Clone());
            }

            public override bool CanBuildChannelListener<TChannel>(BindingContext context)
            {
                return context.CanBuildInnerChannelListener<TChannel>();
            }

            public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
            {
                // Adding this element to the binding parameters is how the transport below finds
                // its encoder; only the wrapper is added, so the wrapper's encoder is the one
                // used.
                context.BindingParameters.Add(this);
                return context.BuildInnerChannelListener<TChannel>();
            }

            public override T GetProperty<T>(BindingContext context)
            {
                return m_inner.GetProperty<T>(context);
            }
        }

        private class Factory : MessageEncoderFactory
        {
            private readonly MessageEncoder m_encoder;

            public Factory(MessageEncoderFactory inner)
            {
                // The encoder is built once per factory and reused for every message.
                m_encoder = new Encoder(inner.Encoder);
            }

            public override MessageEncoder Encoder { get { return m_encoder; } }
            public override MessageVersion MessageVersion { get { return m_encoder.MessageVersion; } }
        }

        private class Encoder : MessageEncoder
        {
            private const string Xml = "application/xml";
            private readonly MessageEncoder m_inner;

            public Encoder(MessageEncoder inner)
            {
                m_inner = inner;
            }

            public override string ContentType { get { return m_inner.ContentType; } }
            public override string MediaType { get { return m_inner.MediaType; } }
            public override MessageVersion MessageVersion { get { return m_inner.MessageVersion; } }

            public override bool IsContentTypeSupported(string contentType)
            {
                // A request without a Content-Type is judged as application/xml, so it is accepted
                // instead of refused.
                return m_inner.IsContentTypeSupported(contentType ?? Xml);
            }

            /// <summary>
            /// A request without a body reads as an empty message, as a GET does.
            /// </summary>
            public override Message ReadMessage(ArraySegment<byte> buffer, BufferManager bufferManager, string contentType)
            {
                // Checked before the inner encoder sees the buffer; a non-empty body with no
                // content type is parsed as application/xml.
                if (buffer.Count == 0)
                    return Message.CreateMessage(MessageVersion, (string)null);
                return m_inner.ReadMessage(buffer, bufferManager, contentType ?? Xml);
            }

            public override Message ReadMessage(Stream stream, int maxSizeOfHeaders, string contentType)
            {
                // The stream is buffered whole so its length can be tested, which holds a body of
                // any size in memory before parsing.
                var body = new MemoryStream();
                stream.CopyTo(body);
                if (body.Length == 0)
                    return Message.CreateMessage(MessageVersion, (string)null);
                // Rewinds after the copy, or the inner encoder would read from the end and find
                // nothing.
                body.Position = 0;
                return m_inner.ReadMessage(body, maxSizeOfHeaders, contentType ?? Xml);
            }

            public override ArraySegment<byte> WriteMessage(Message message, int maxMessageSize, BufferManager bufferManager, int messageOffset)
            {
                return m_inner.WriteMessage(message, maxMessageSize, bufferManager, messageOffset);
            }

            public override void WriteMessage(Message message, Stream stream)
            {
                m_inner.WriteMessage(message, stream);
            }
        }
    }
}
