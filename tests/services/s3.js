// S3's local replacement for runs and tests: s3rver on 127.0.0.1:4568, holding the bucket the editor
// publishes prototypes to. s3rver knows only its own access key, so the key that the program signs
// with (Brabedex.Scripts.Constants.AmazonAPIKeys) is registered with its account: node s3.js KEY_ID SECRET
// The AWS SDK uploads an object in signed chunks (Content-Encoding: aws-chunked): each chunk is
// "<hex size>;chunk-signature=...\r\n<data>\r\n", the last one empty, then the trailing checksum
// headers. S3 stores the data alone and drops aws-chunked from the encodings; s3rver would store the
// framing with it, so the body is decoded before s3rver takes it (signatures and checksum unchecked).
'use strict';
const fs = require('fs');
const os = require('os');
const path = require('path');
const S3rver = require('s3rver');
const AWSAccount = require('s3rver/lib/models/account');
const objectController = require('s3rver/lib/controllers/object');

const [keyId, secret] = process.argv.slice(2);
// A new, empty store at each start.
const directory = path.join(os.tmpdir(), 'brabedex-s3rver');
fs.rmSync(directory, { recursive: true, force: true });
AWSAccount.DUMMY_ACCOUNT.createKeyPair(keyId, secret);
// The data of an aws-chunked body: each chunk's after its header line, up to the empty last one.
function decodeChunked(body) {
  const chunks = [];
  for (let at = 0, size; ; at += size + 2) {
    const end = body.indexOf('\r\n', at);
    size = parseInt(body.toString('latin1', at, end), 16);
    if (!size) return Buffer.concat(chunks);
    at = end + 2;
    chunks.push(body.subarray(at, at + size));
  }
}

const putObject = objectController.putObject;
objectController.putObject = async ctx => {
  const encodings = (ctx.headers['content-encoding'] || '').split(',').map(e => e.trim());
  if (encodings.includes('aws-chunked')) {
    const parts = [];
    for await (const part of ctx.req) parts.push(part);
    ctx.req = decodeChunked(Buffer.concat(parts));
    const rest = encodings.filter(e => e && e !== 'aws-chunked');
    if (rest.length) ctx.headers['content-encoding'] = rest.join(',');
    else delete ctx.headers['content-encoding'];
  }
  return putObject(ctx);
};
new S3rver({
  address: '127.0.0.1',
  port: 4568,
  silent: true,
  directory,
  configureBuckets: [{ name: 'prototype-bucket' }],
}).run();
